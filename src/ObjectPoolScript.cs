/*
 * Keeps reusable copies of one prefab in a list. Start fills it with pooledAmount inactive copies.
 * GetPooledObject hands out the first inactive copy without activating it, so callers switch it on
 * to use it. DeactivateAll returns every copy to the pool at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPoolScript : MonoBehaviour
{

    public GameObject pooledObject;
    public int pooledAmount = 20;
    public bool willGrow = true;
    public List<GameObject> pooledObjects;

    void Start()
    {
        pooledObjects = new List<GameObject>();
        for (int i = 0; i < pooledAmount; i++)
        {
            GameObject obj = Instantiate(pooledObject);
            obj.SetActive(false);
            pooledObjects.Add(obj);
        }
    }

    public GameObject GetPooledObject()
    {
        for (int i = 0; i < pooledObjects.Count; i++)
        {
            // A destroyed entry compares equal to null in Unity, so it is replaced in place by a
            // fresh inactive copy.
            if (pooledObjects[i] == null)
            {
                GameObject obj = Instantiate(pooledObject);
                obj.SetActive(false);
                pooledObjects[i] = obj;
                return pooledObjects[i];
            }
            if (!pooledObjects[i].activeInHierarchy)
            {
                return pooledObjects[i];
            }
        }
        //objects pool is empty
        if (willGrow)
        {
            // With no free copy, the pool grows by one if willGrow is set. Otherwise the method
            // returns null and the caller must handle that.
            GameObject obj = Instantiate(pooledObject);
            pooledObjects.Add(obj);
            return obj;
        }

        return null;
    }

    public void DeactivateAll()
    {
        for (int i = 0; i < pooledObjects.Count; i++)
        {
            if (pooledObjects[i] != null)
            {
                pooledObjects[i].SetActive(false);
            }
        }
    }
}
