/*
 * Pools effect instances by string key. Prefabs are registered in effectClasses, and the instances
 * already created for each key are kept in effectDic. Each PlayEffect overload reuses an inactive
 * instance for the key or builds a new one through EffectItem.CreateEffectItem. It passes
 * OnItemDestroy so that a destroyed item removes itself from its list. ClearEffect destroys
 * everything under effectParent and empties the pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EffectManager : Singleton<EffectManager>
{
    [Serializable]
    public class EffectClass
    {
        public string key;
        public GameObject effectObj;
    }

    /// <summary>
    /// Lookups use List.Find, so when two entries share a key, only the first one's prefab is ever
    /// used.
    /// </summary>
    public List<EffectClass> effectClasses;

    /// <summary>
    /// A key's list holds both active and inactive instances. The "playing" state is read from
    /// activeSelf and is not stored separately.
    /// </summary>
    public Dictionary<string, List<GameObject>> effectDic = new Dictionary<string, List<GameObject>>();

    public Transform effectParent;

    public Camera followCamera;
    public Camera effectCamera;

    /// <summary>
    /// 播放特效（跟随物体移动）
    /// </summary>
    /// <param name="key"></param>
    public GameObject PlayEffect(string key, Transform followTrans, Vector3 followOffset, bool onlyDeactivate = true)
    {
        // Example: if key "hit" has two instances that are both active, Find returns null, so a
        // third is created and added, and the list grows to three.
        GameObject tempObj;

        //从list中查找需要播放的特效
        EffectClass tempClass = effectClasses.Find(obj => obj.key == key);

        if (tempClass == null)
        {
            Debug.LogWarning(key + " is not exist");
            return null;
        }

        //播放特效
        if (effectDic.ContainsKey(key))
        {
            //对应特效包含实例
            if (effectDic[key].Count > 0)
            {
                //查找未在播放的实例
                tempObj = effectDic[key].Find(obj => !obj.activeSelf);
                //存在未播放的实例，激活用于播放
                if (tempObj)
                {
                    // A reused instance keeps the onlyDeactivate value it was created with; the
                    // argument passed on this call is not applied to it.
                    tempObj.SetActive(true);
                    // These message names must match receiver methods on the effect exactly.
                    tempObj.SendMessage("SetFollowTrans", followTrans);
                    tempObj.SendMessage("SetFollowOffset", followOffset);
                    return tempObj;
                }
                //不存在未播放的实例，初始化一个实例
                else
                {
                    tempObj = EffectItem.CreateEffectItem(key, followCamera, effectCamera, tempClass.effectObj, effectParent, followTrans, followOffset, OnItemDestroy, onlyDeactivate);
                    effectDic[key].Add(tempObj);
                }
            }
            //没有实例，初始化一个实例
            else
            {
                tempObj = EffectItem.CreateEffectItem(key, followCamera, effectCamera, tempClass.effectObj, effectParent, followTrans, followOffset, OnItemDestroy, onlyDeactivate);
                effectDic[key].Add(tempObj);
            }
        }
        //没有该特效的实例，初始化一个并添加到容器
        else
        {
            tempObj = EffectItem.CreateEffectItem(key, followCamera, effectCamera, tempClass.effectObj, effectParent, followTrans, followOffset, OnItemDestroy, onlyDeactivate);
            // The first play of a key creates its list here. Later plays take the ContainsKey
            // branch.
            effectDic.Add(key, new List<GameObject> { tempObj });
        }

        return tempObj;
    }

    /// <summary>
    /// 播放特效（特效在世界位置不动）
    /// </summary>
    /// <param name="key"></param>
    /// <param name="worldPos"></param>
    public GameObject PlayEffect(string key, Vector3 worldPos, bool onlyDeactivate = true)
    {
        GameObject tempObj;

        EffectClass tempClass = effectClasses.Find(obj => obj.key == key);

        if (tempClass == null)
        {
            Debug.LogWarning(key + " is not exist");
            return null;
        }

        //播放特效
        if (effectDic.ContainsKey(key))
        {
            //对应特效包含实例
            if (effectDic[key].Count > 0)
            {
                //查找未在播放的实例
                tempObj = effectDic[key].Find(obj => !obj.activeSelf);
                //存在未播放的实例，激活用于播放
                if (tempObj)
                {
                    tempObj.SetActive(true);
                    // On reuse only the position is reset. Rotation and any other state stay as
                    // the previous play left them.
                    tempObj.transform.position = worldPos;
                    return tempObj;
                }
                //不存在未播放的实例，初始化一个实例
                else
                {
                    tempObj = EffectItem.CreateEffectItem(key, tempClass.effectObj, effectParent, worldPos, OnItemDestroy, onlyDeactivate);
                    effectDic[key].Add(tempObj);
                }
            }
            //没有实例，初始化一个实例
            else
            {
                tempObj = EffectItem.CreateEffectItem(key, tempClass.effectObj, effectParent, worldPos, OnItemDestroy, onlyDeactivate);
                effectDic[key].Add(tempObj);
            }
        }
        //没有该特效的实例，初始化一个并添加到容器
        else
        {
            tempObj = EffectItem.CreateEffectItem(key, tempClass.effectObj, effectParent, worldPos, OnItemDestroy, onlyDeactivate);
            effectDic.Add(key, new List<GameObject> { tempObj });
        }

        return tempObj;
    }


    public void ClearEffect()
    {
        // The loop runs from the last child down, because DestroyImmediate removes each child at
        // once and would shift the indices of the children after it.
        for (int i = effectParent.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(effectParent.GetChild(i).gameObject);
        }
        // The dictionary is emptied after the objects are gone, so the next PlayEffect builds
        // fresh instances.
        effectDic.Clear();
    }

    void OnItemDestroy(string key, GameObject obj)
    {
        List<GameObject> tempList = null;
        try
        {
            // When the key is missing, tempList stays null and Contains throws. The catch block
            // then logs that exception and an error instead of letting it propagate.
            effectDic.TryGetValue(key, out tempList);
            if (tempList.Contains(obj))
            {
                tempList.Remove(obj);
            }
            else
            {
                Debug.LogError("不可能不在列表里啊啊啊啊啊你写错啦");
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning(e);
            Debug.LogError("不可能没有这个key你一定写错啦！！！");
        }
    }
}
