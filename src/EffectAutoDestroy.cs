using UnityEngine;
using System.Collections;

/// <summary>
/// Returns a one-shot effect to the pool, or destroys it, after delayTime seconds.
/// </summary>
public class EffectAutoDestroy : MonoBehaviour
{
    public int ResGID = 0;
    public bool PutInPools = true;
    public float delayTime = 1f;
    void Start()
    {
        StartCoroutine(TickDelay());
    }
    IEnumerator TickDelay()
    {
        yield return new WaitForSeconds(delayTime);
        if (CEffectPools.Instance.isOpen && PutInPools)
        {
            CEffectPools.Instance.PutInPools(ResGID, this.transform);
            // Only this component is removed; the next use adds a fresh one.
            Destroy(this);
        }
        else
        {
            GameObject.Destroy(this.gameObject);
        }
    }
}
