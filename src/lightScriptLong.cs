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
            // At 50 fps (deltaTime 0.02), each frame subtracts 25 * 0.00005 / 0.02 = 0.0625.
            gameObject.GetComponent<Light>().intensity = gameObject.GetComponent<Light>().intensity - (1 / Time.deltaTime) * Sqr * 0.00005f;
            if (gameObject.GetComponent<Light>().intensity <= 0)
            {
                Destroy(gameObject);
            }
        }

    }
}
