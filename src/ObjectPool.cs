using System.Collections.Generic;
using UnityEngine;
using RENNOTIA;

/// <summary>
/// Copies of one prefab kept under a root object. A copy is free while it is inactive, so effects
/// that switch themselves off come back on their own; the pool grows when none is free.
/// </summary>
public class ObjectPool
{
    private Transform prefab;
    private Transform root;
    private PoolInflationType inflationType;
    private List<GameObject> pooledObjects = new List<GameObject>();

    public ObjectPool(Transform prefab, Transform root, int initialCount, PoolInflationType inflationType)
    {
        this.prefab = prefab;
        this.root = root;
        this.inflationType = inflationType;
        AddObjects(initialCount);
    }

    private void AddObjects(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Transform copy = Object.Instantiate(prefab, root);
            PoolableObject poolableObject = copy.GetComponent<PoolableObject>();
            if (poolableObject != null)
            {
                poolableObject.Create(this);
            }
            else
            {
                copy.gameObject.SetActive(false);
            }
            pooledObjects.Add(copy.gameObject);
        }
    }

    /// <summary>
    /// Returns a free copy, activated. INCREMENT grows the pool by one, DOUBLE by its size.
    /// </summary>
    public GameObject PopObject()
    {
        GameObject pooledObject = pooledObjects.Find(x => x.activeSelf == false);
        if (pooledObject == null)
        {
            int count = pooledObjects.Count;
            AddObjects(inflationType == PoolInflationType.DOUBLE ? Mathf.Max(count, 1) : 1);
            pooledObject = pooledObjects[count];
        }

        pooledObject.SetActive(true);
        return pooledObject;
    }

    public void PushObject(PoolableObject poolableObject)
    {
        poolableObject.gameObject.SetActive(false);
        poolableObject.transform.SetParent(root);
    }
}
