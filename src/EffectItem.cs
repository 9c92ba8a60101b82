/*
 * Places an effect instance from a prefab and retires it once its particle systems finish. It is
 * either fixed at a world position or follows a transform plus offset every LateUpdate. Both
 * factories instantiate, then Init gets or adds this component and stores the key, callback and
 * reuse flag. When done, it either only deactivates with no callback, or reports key and object
 * through onDestroy and is destroyed.
 */
using System;
using UnityEngine;

/// <summary>
/// One playing effect made by EffectManager. It follows a transform with an offset (mapped from the
/// follow camera's view to the effect camera's when both are given), and when its particle systems
/// have played out it deactivates for reuse, or is destroyed and reports it through onDestroy.
/// </summary>
public class EffectItem : MonoBehaviour
{
    private string key;
    private Camera followCamera;
    private Camera effectCamera;
    private Transform followTrans;
    private Vector3 followOffset;
    private Action<string, GameObject> onDestroy;
    private bool onlyDeactivate;

    public static GameObject CreateEffectItem(string key, Camera followCamera, Camera effectCamera, GameObject prefab, Transform parent, Transform followTrans, Vector3 followOffset, Action<string, GameObject> onDestroy, bool onlyDeactivate)
    {
        GameObject obj = Instantiate(prefab, parent);
        EffectItem item = Init(obj, key, onDestroy, onlyDeactivate);
        item.followCamera = followCamera;
        item.effectCamera = effectCamera;
        item.followTrans = followTrans;
        item.followOffset = followOffset;
        // Places the effect at once, so the first rendered frame is not at the prefab's own
        // position.
        item.Follow();
        return obj;
    }

    public static GameObject CreateEffectItem(string key, GameObject prefab, Transform parent, Vector3 worldPos, Action<string, GameObject> onDestroy, bool onlyDeactivate)
    {
        GameObject obj = Instantiate(prefab, parent);
        // followTrans stays null here, so Follow returns early and the effect keeps this position.
        obj.transform.position = worldPos;
        Init(obj, key, onDestroy, onlyDeactivate);
        return obj;
    }

    private static EffectItem Init(GameObject obj, string key, Action<string, GameObject> onDestroy, bool onlyDeactivate)
    {
        // A component already on the prefab is reused; its fields are overwritten either way.
        EffectItem item = obj.GetComponent<EffectItem>();
        if (item == null)
            item = obj.AddComponent<EffectItem>();
        item.key = key;
        item.onDestroy = onDestroy;
        item.onlyDeactivate = onlyDeactivate;
        return item;
    }

    void SetFollowTrans(Transform trans)
    {
        // Takes effect at the next LateUpdate, unlike SetFollowOffset, which repositions at once.
        followTrans = trans;
    }

    void SetFollowOffset(Vector3 offset)
    {
        followOffset = offset;
        Follow();
    }

    private void Follow()
    {
        if (followTrans == null)
            return;
        Vector3 pos = followTrans.position + followOffset;
        if (followCamera != null && effectCamera != null)
        {
            Vector3 screenPos = followCamera.WorldToScreenPoint(pos);
            // The point keeps its screen spot but sits at the effect's current depth from the
            // effect camera. Example: effect z 0, camera z -10 gives z 10.
            screenPos.z = transform.position.z - effectCamera.transform.position.z;
            pos = effectCamera.ScreenToWorldPoint(screenPos);
        }
        transform.position = pos;
    }

    void LateUpdate()
    {
        Follow();
        // Only active systems are returned. An effect with none is treated as finished on its
        // first LateUpdate.
        foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
        {
            if (ps.IsAlive(true))
                return;
        }
        if (onlyDeactivate)
        {
            gameObject.SetActive(false);
        }
        else
        {
            // Destroy is deferred to the end of the frame, so the object is still valid inside the
            // callback.
            if (onDestroy != null)
                onDestroy(key, gameObject);
            Destroy(gameObject);
        }
    }
}
