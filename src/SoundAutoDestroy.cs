/*
 * Watches the AudioSource on its own object every 0.1 seconds in a coroutine. Once the sound stops
 * or maxDelayTime seconds from Start pass, it destroys the object, or returns it to CEffectPools
 * when pools are open and PutInPools is set. OnEnable restarts the check only after Start has run.
 */
using UnityEngine;
using System.Collections;

public class SoundAutoDestroy : MonoBehaviour
{
    public int ResGID = 0;
    public bool PutInPools = true;
    public float maxDelayTime = 3f;
    float autoDestructCheckInterval = 0.1f;
    private float deleteTime;
    private bool poolIsOpen;
    private AudioSource sound;
    private bool started;
    void Start()
    {
        sound = transform.GetComponent<AudioSource>();
        deleteTime = Time.time + maxDelayTime;
        StartCoroutine(TickDelay());
        poolIsOpen = CEffectPools.Instance.isOpen && PutInPools;
        started = true;
    }
    void OnEnable()
    {
        if (!started) return;
        StartCoroutine(TickDelay());
    }
    IEnumerator TickDelay()
    {
        bool alive = true;
        while (alive)
        {
            //该协程真正实现了延迟效果
            yield return new WaitForSeconds(autoDestructCheckInterval);
            if (Time.time > deleteTime)
            {
                alive = false;
            }
            if (!sound.isPlaying)
            {
                alive = false;
            }
        }
        if (!alive)
        {
            if (!poolIsOpen)
            {
                GameObject.Destroy(this.gameObject);
            }
            else
            {
                CEffectPools.Instance.PutInPools(ResGID, this.transform);
                // Only this component is removed; the transform itself stays with the pool.
                Destroy(this);
            }
        }
    }
}
