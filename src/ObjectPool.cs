using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses instances of a prefab. UsingList holds exactly the items handed out by Pop and not yet
/// given back by Push.
/// </summary>
public class ObjectPool<T> where T : Component
{
    public List<T> UsingList = new List<T>();
    private List<T> freeList = new List<T>();
    private GameObject prefab;
    private Transform parent;
    private int maxCount;

    /// <summary>
    /// Creates initCount items under parent ahead of use; more are made when the pool runs dry.
    /// maxCount is how many free items the pool keeps; activeOnInit is the state of the items made ahead.
    /// </summary>
    public void Init(GameObject _prefab, int _maxCount, int initCount, Transform _parent, bool activeOnInit)
    {
        prefab = _prefab;
        parent = _parent;
        maxCount = _maxCount;
        for (int i = 0; i < initCount; i++)
        {
            T item = Create();
            item.gameObject.SetActive(activeOnInit);
            freeList.Add(item);
        }
    }

    private T Create()
    {
        GameObject obj = Object.Instantiate(prefab, parent);
        return obj.GetComponent<T>();
    }

    public T Pop(bool active)
    {
        T item;
        if (freeList.Count > 0)
        {
            item = freeList[freeList.Count - 1];
            freeList.RemoveAt(freeList.Count - 1);
        }
        else
        {
            item = Create();
        }
        UsingList.Add(item);
        item.gameObject.SetActive(active);
        return item;
    }

    public void Push(T item)
    {
        UsingList.Remove(item);
        item.gameObject.SetActive(false);
        if (freeList.Count < maxCount)
            freeList.Add(item);
        else
            Object.Destroy(item.gameObject);
    }
}
