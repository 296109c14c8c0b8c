/*
 * Stops and disables a given AudioSource once it finishes or maxDelayTime passes.
 * InitAutoStopSound must be called first to set the source and deadline; until then OnEnable does
 * nothing. A coroutine checks every 0.5 seconds, and looping sources are never checked. PlaySound
 * re-enables the source and renews the deadline, and StopSound stops it at once.
 */
using UnityEngine;
using System.Collections;

public class SoundAutoStop : MonoBehaviour
{
    public int ResGID = 0;
    public float maxDelayTime = 3f;
    private float autoDestructCheckInterval = 0.5f;
    private float deleteTime;
    private AudioSource sound;
    private bool started;
    public AudioSource audioSound
    {
        get
        {
            return sound;
        }
    }
    public void InitAutoStopSound(AudioSource asound, float maxtime = 3f)
    {
        maxDelayTime = maxtime;
        sound = asound;
        deleteTime = Time.time + maxDelayTime;
        startCheckStop();
        started = true;
    }
    void OnEnable()
    {
        if (!started) return;
        startCheckStop();
    }
    private void startCheckStop()
    {
        if (sound == null) return;
        if (sound.loop == true) return;
        // Stopping earlier coroutines keeps a single check loop running after repeated plays or
        // re-enables.
        StopAllCoroutines();
        StartCoroutine(TickDelay());
    }
    IEnumerator TickDelay()
    {
        bool alive = true;
        while (alive)
        {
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
        if (!alive && sound != null)
        {
            sound.Stop();
            sound.enabled = false;
        }
    }

    public bool isPlaying
    {
        get
        {
            if (sound == null)
                return false;
            return sound.isPlaying;
        }
    }

    public void PlaySound(bool mustPlay = false)
    {
        if (sound != null)
        {
            if (sound.enabled == false)
                sound.enabled = true;
            // The deadline is renewed on every call, even when a sound already playing is left as
            // it is.
            deleteTime = Time.time + maxDelayTime;
            if (mustPlay)
            {
                sound.Play();
                startCheckStop();
            }
            else
            {
                if (!sound.isPlaying)
                {
                    sound.Play();
                    startCheckStop();
                }
            }
        }
    }

    public void StopSound()
    {
        if (sound != null && sound.enabled)
        {
            sound.Stop();
            sound.enabled = false;
        }
    }
}
