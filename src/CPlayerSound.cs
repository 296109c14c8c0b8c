/*
 * Plays one-shot sound effects by name from seven prefabs. InitUserSound must run first to load
 * them. playSound then picks a prefab and takes an instance from CEffectPools under the shared
 * sound container. It routes that instance's AudioSource through CSoundManager's effect mixer,
 * attaches a SoundAutoDestroy marked for pooling, and starts playback.
 */
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class CPlayerSound : MonoBehaviour
{
    private Object soundLvupPrfab;
    private Object sound2to1Prfab;
    private Object soundMoneyPrfab;
    private Object soundPutcatPrfab;
    private Object soundRecyclePrfab;
    private Object soundUIopenPrfab;
    private Object soundUIclosePrfab;
    private static Dictionary<string, int> ar;
    /// <summary>
    /// Loads each prefab once as a GameObject. Resources.Load returns null when no asset exists at
    /// a path, which leaves that field null.
    /// </summary>
    public void InitUserSound()
    {
        string path = "audio/lvup";
        this.soundLvupPrfab = Resources.Load(path, typeof(GameObject));
        path = "audio/2to1";
        this.sound2to1Prfab = Resources.Load(path, typeof(GameObject));
        path = "audio/money";
        this.soundMoneyPrfab = Resources.Load(path, typeof(GameObject));
        path = "audio/putcat";
        this.soundPutcatPrfab = Resources.Load(path, typeof(GameObject));
        path = "audio/recycle";
        this.soundRecyclePrfab = Resources.Load(path, typeof(GameObject));
        path = "audio/ui_open";
        this.soundUIopenPrfab = Resources.Load(path, typeof(GameObject));
        path = "audio/ui_close";
        this.soundUIclosePrfab = Resources.Load(path, typeof(GameObject));
    }

    /// <summary>
    /// The keys are not the file names: "uiopen" and "uiclose" map to audio/ui_open and
    /// audio/ui_close. An unknown name returns without playing anything.
    /// </summary>
    public void playSound(string nm)
    {
        Object soundPrfab;
        switch (nm)
        {
            case "lvup":
                soundPrfab = soundLvupPrfab;
                break;
            case "2to1":
                soundPrfab = sound2to1Prfab;
                break;
            case "money":
                soundPrfab = soundMoneyPrfab;
                break;
            case "putcat":
                soundPrfab = soundPutcatPrfab;
                break;
            case "recycle":
                soundPrfab = soundRecyclePrfab;
                break;
            case "uiopen":
                soundPrfab = soundUIopenPrfab;
                break;
            case "uiclose":
                soundPrfab = soundUIclosePrfab;
                break;
            default:
                return;
        }
        GameObject obj = CEffectPools.Instance.CreateGameObject(soundPrfab);
        obj.transform.SetParent(gameRoot.inst.soundContainer.transform, false);
        AudioSource asrc = obj.GetComponent<AudioSource>();
        // All setup finishes before Play, so playback is already routed through the effect mixer
        // when it starts.
        asrc.playOnAwake = false;
        CSoundManager.Instance.SetEffectSoundMixer(asrc);

        // A new SoundAutoDestroy is added on every call, including calls that reuse an instance
        // from the pool.
        var de = obj.gameObject.AddComponent<SoundAutoDestroy>();
        de.PutInPools = true;
        // Records the source prefab's instance ID on the auto-destroy component, alongside
        // PutInPools.
        de.ResGID = soundPrfab.GetInstanceID();
        asrc.Play();
    }
}
