using UnityEngine;

/// <summary>
/// Same fade as lightScript, but it starts at 5 with a smaller rate, so it lasts longer.
/// </summary>
public class lightScriptLong : MonoBehaviour
{
    bool Impact;
    public float Sqr;
    // Use this for initialization
    void Start()
    {
        Impact = true;
        gameObject.GetComponent<Light>().intensity = 5.0f;
        // This is the signed square of the intensity: 5 * 5 = 25.
        Sqr = gameObject.GetComponent<Light>().intensity * gameObject.GetComponent<Light>().intensity * (gameObject.GetComponent<Light>().intensity < 0f ? -1 : 1);
    }

    // Update is called once per frame
    void Update()
    {
        if (Impact)
        {
            // Each second subtracts 25 * 0.125 = 3.125, so the light is gone after 1.6 s.
            gameObject.GetComponent<Light>().intensity = gameObject.GetComponent<Light>().intensity - Time.deltaTime * Sqr * 0.125f;
            if (gameObject.GetComponent<Light>().intensity <= 0)
            {
                Destroy(gameObject);
            }
        }

    }
}
