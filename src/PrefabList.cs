using UnityEngine;

/// <summary>
/// Holds shared prefabs; the instance is set in Start, so it is null before the scene starts.
/// </summary>
public class PrefabList : MonoBehaviour
{
    public GameObject catLvup;
    private static PrefabList _instance;

    public static PrefabList inst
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
