/*
 * Holds the yinghua effect object and publishes the instance through the static inst once Start
 * runs.
 */
using UnityEngine;

public class EffectList:MonoBehaviour
{
    public GameObject yinghua;
    private static EffectList _instance;

    public static EffectList inst
    {
        get
        { return _instance; }
        set
        { _instance = value; }
    }
    void Start()
    {
        _instance = this;
    }
}
