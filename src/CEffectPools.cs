/*
 * Keeps one CObjectPool of inactive Transforms for each source asset, keyed by that asset's
 * instance ID. CreateGameObject reuses a free pooled copy when pooling is on and one exists;
 * otherwise it instantiates a new one. PutInPools deactivates a returned object and stores it, or
 * destroys it when _isOpen is false. Instance is assigned in Start, so callers that run earlier
 * see null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CEffectPools : MonoBehaviour {

    public bool _isOpen = true;

    static CEffectPools _instance;
    public static CEffectPools Instance
    {
        set
        {
            _instance = value;
        }
        get
        {
            return _instance;
        }
    }

    Dictionary<int, CObjectPool> dictPools = new Dictionary<int, CObjectPool>();
	void Start ()
    {
        CEffectPools.Instance = this;
    }

    int _allNumber;
    public int allNumber
    {
        get
        {
            return _allNumber;
        }
    }

    bool showNumber = false;
    float idleTime;

    public void InitPools()
    {
        // Starts over with an empty dictionary of pools.
        dictPools = new Dictionary<int, CObjectPool>();
    }

    private Transform GetTransFormFromPools(int GID)
    {
        if (dictPools.ContainsKey(GID) == false)
        {
            return null;
        }

        return dictPools[GID].getOne();
    }

    /// <summary>
    /// Polls every 0.5 seconds until more than 1 second has passed since the last PutInPools. It
    /// then totals the free entries across all pools into _allNumber.
    /// </summary>
    IEnumerator ICount()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            if (Time.time - idleTime > 1)
            {
                break;
            }
        }
        _allNumber = 0;
        foreach (int a in dictPools.Keys)
        {
            _allNumber += dictPools[a].transFormFree.Count;
        }

    }

    public bool isOpen
    {
        get
        {
            return _isOpen;
        }
    }

    public void PutInPools(int GID, Transform tf)
    {
        if (isOpen == true)
        {
            //put to pools
            if (dictPools.ContainsKey(GID) == false)
            {
                dictPools.Add(GID, new CObjectPool(GID));
            }

            dictPools[GID].PutOne(tf);
            tf.gameObject.SetActive(false);
        }
        else
        {
            Destroy(tf.gameObject);
        }

        // Each put resets the quiet period that ICount waits for. Restarting the coroutine keeps
        // only one count running.
        idleTime = Time.time;
        if (showNumber)
        {
            StopAllCoroutines();
            StartCoroutine(ICount());
        }
    }

    public GameObject CreateGameObject(UnityEngine.Object obj)
    {
        return CreateGameObject(obj, Vector3.one, Quaternion.identity);
    }

    public GameObject CreateGameObject(UnityEngine.Object obj, Vector3 pos, Quaternion qua)
    {
        GameObject mHull;

        // The pool key is the prefab's instance ID, so PutInPools must be given the same ID, as
        // catObject does through ResGID.
        int iid = obj.GetInstanceID();

        // Takes an entry even when pooling is off. In that case the taken Transform is not reused,
        // and a new object is instantiated instead.
        Transform tf = GetTransFormFromPools(iid);

        if (isOpen == true && tf != null)
        {
            mHull = tf.gameObject;
            mHull.transform.position = pos;
            mHull.transform.rotation = qua;

            // Pooled objects were deactivated on return, so they are reactivated only after being
            // moved into place.
            mHull.SetActive(true) ;
        }
        else
        {
            mHull = (GameObject)Instantiate(obj, pos, qua);
        }

        return mHull;
    }

}
