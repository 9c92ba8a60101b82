/*
 * Stops the attached particle system and its children once effectDuration seconds of scaled time
 * have passed since each enable. After stopping, it also disables any CFX3_Demo_Translate on the
 * same object.
 */
using UnityEngine;

[RequireComponent (typeof(ParticleSystem))]
public class CFX3_AutoStopLoopedEffect : MonoBehaviour
{
    public float effectDuration = 2.5f;
    float d;
    void OnEnable() { d = effectDuration; }

    void Update()
    {
        // A duration of zero or less never counts down, so the effect is then left running.
        if (d > 0)
        {
            d -= Time.deltaTime;
            if (d <= 0)
            {
                GetComponent<ParticleSystem>().Stop(true);
                var translateComp = gameObject.GetComponent<CFX3_Demo_Translate>();
                if (translateComp != null) translateComp.enabled = false;
            }
        }
    }


}
