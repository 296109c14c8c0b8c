/*
 * Holds the free Transforms for one pool key. getOne takes the oldest entry first and returns null
 * when the list is empty. PutOne appends without checking for duplicates.
 */
using System.Collections.Generic;
using UnityEngine;

public class CObjectPool
{
    public int GID;

    public List<Transform> transFormFree = new List<Transform>();

    public CObjectPool(int _gid)
    {
        GID = _gid;
    }

    public Transform getOne()
    {
        Transform tf = null;
        if (transFormFree.Count == 0)
        {
            return tf;
        }
        tf = transFormFree[0];
        transFormFree.RemoveAt(0);
        return tf;
    }

    public void PutOne(Transform tf)
    {
        transFormFree.Add(tf);
    }
}
