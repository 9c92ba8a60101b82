using UnityEngine;

/// <summary>
/// Sets its Light to 7 on Start and lowers it every frame. The object is destroyed once the
/// intensity reaches 0.
/// </summary>
public class lightScript : MonoBehaviour
{
    bool Impact;
    public float Sqr;
    // Use this for initialization
    void Start()
    {
        Impact = true;
        gameObject.GetComponent<Light>().intensity = 7.0f;
        // This is the signed square of the intensity: 7 * 7 = 49.
        Sqr = gameObject.GetComponent<Light>().intensity * gameObject.GetComponent<Light>().intensity * (gameObject.GetComponent<Light>().intensity < 0f ? -1 : 1);
    }

    // Update is called once per frame
    void Update()
    {
        if (Impact)
        {
            // Each second subtracts 49 * 0.25 = 12.25, so the light is gone after about 0.57 s.
            gameObject.GetComponent<Light>().intensity = gameObject.GetComponent<Light>().intensity - Time.deltaTime * Sqr * 0.25f;
            if (gameObject.GetComponent<Light>().intensity <= 0)
            {
                Destroy(gameObject);
            }
        }

    }
}
