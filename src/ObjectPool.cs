/*
 * Keeps a reusable set of instances of one prefab, and treats an instance as free whenever it is
 * inactive in the hierarchy. Start launches StartInit, which waits one frame, creates pooledAmount
 * inactive instances and then sets inited. GetPooledObject returns the first inactive instance.
 * When none is free and willGrow is set, it creates one more. Handed-out objects stay in the list
 * and are offered again once they become inactive, so the list never shrinks.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class ObjectPool : MonoBehaviour {

    [SerializeField]
    protected int pooledAmount = 10;
    [SerializeField]
    protected bool willGrow = true;
    [SerializeField]
    private GameObject pooledObject;

    [SerializeField]
    private Transform parentTransform;
    [SerializeField]
    private InitType initType;
    protected List<GameObject> pooledObjectLst = new List<GameObject>();
    public bool inited = false;

    /// <summary>
    /// Root puts the copy at the scene root, Sibling under this object's parent, Child under this
    /// object, and Custom under parentTransform. Custom without parentTransform, or an unmatched
    /// initType, logs an error and returns null.
    /// </summary>
    protected GameObject initOneMore()
    {
        GameObject go = null;

        switch (initType)
        {
            case InitType.Root:
                {
                    go = Instantiate(pooledObject);
                }
                break;
            case InitType.Sibling:
                {
                    go = Instantiate(pooledObject, transform.parent);
                }
                break;
            case InitType.Child:
                {
                    go = Instantiate(pooledObject, transform);
                }
                break;
            case InitType.Custom:
                {
                    if (!parentTransform)
                    {
                        Debug.LogError("missing parenttransform within custom init type !!!");
                    }
                    else
                    {
                        go = Instantiate(pooledObject, parentTransform);
                    }
                }
                break;
            default:
                {
                    Debug.LogError("whatttttttt !!!");
                }
                break;
        }
       
        return go;
    }

    protected virtual void Start()
    {
        StartCoroutine(StartInit());
    }

    protected virtual IEnumerator StartInit()
    {
        // Filling is deferred by a frame, and inited stays false until the loop ends. A
        // GetPooledObject call made before then sees a shorter list and may grow it when willGrow
        // is set.
        yield return null;

        for (int i = 0; i < pooledAmount; i++)
        {
            GameObject go = initOneMore();
            go.SetActive(false);
            pooledObjectLst.Add(go);
        }

        inited = true;
    }

    /// <summary>
    /// Scans in list order, so earlier instances are reused first. Returns null when every instance
    /// is active and willGrow is false. The returned object is still inactive.
    /// </summary>
    public virtual GameObject GetPooledObject()
    {
        for (int i = 0; i < pooledObjectLst.Count; i++)
        {
            if (!pooledObjectLst[i].activeInHierarchy)
            {
                return pooledObjectLst[i];
            }
        }

        if (willGrow)
        {
            GameObject go = initOneMore();
            // The new instance joins the list inactive, like the preallocated ones, so the pool
            // grows by one for each miss.
            go.SetActive(false);
            pooledObjectLst.Add(go);
            return go;
        }

        return null;
    }
}
