/*
 * Routes AudioSources into mixer groups and sets three mixer volumes. Start registers the
 * singleton and writes mainVol, musicVol and soundVol, each from 0 to 1, as decibels into exposed
 * mixer parameters. Callers tag each source by role: music, scene sound, or effect. Effect and UI
 * share one group. The set*Vol methods take no argument and reapply the stored field values.
 */
using UnityEngine;
using UnityEngine.Audio;

public class CSoundManager : MonoBehaviour {

    [SerializeField]
    private AudioMixer mainMixer;
    
    [SerializeField]
    private AudioMixer musicMixer;
    
    [SerializeField]
    private AudioMixer soundMixer;
    

    //单例模式
    static CSoundManager _instance;
    public static CSoundManager Instance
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

    [SerializeField]
    private AudioMixerGroup backgroundMusic;
    [SerializeField]
    private AudioMixerGroup backgroundSoundEffects;
    //加在音效里面的
    [SerializeField]
    private AudioMixerGroup soundeffect;

    void Start ()
    {
        CSoundManager.Instance = this;
        
        setValue(this.mainMixer, "mainVol", mainVol);

        setValue(this.musicMixer, "musicMasterVol", musicVol);

        setValue(this.soundMixer, "soundMasterVol", soundVol);
    }

    private void setValue(AudioMixer audioMix, string parm, float value)
    {
        // The parameter name must be exposed on that mixer for SetFloat to change anything.
        audioMix.SetFloat(parm, getValue(value));
    }

    private float getValue(float v)
    {
        // Lerp clamps v to the range 0 to 1 and maps it linearly in decibels: 0 gives -80, 0.5
        // gives -40, and 1 gives 0.
        return Mathf.Lerp(-80.0f, 0.0f, v);
    }
    
    //主场景物体传进来，判断物品是什么，指定成什么输出
    public void checkSceneSound(GameObject scene)
    {
        // Passing true includes inactive children, so disabled sources are routed too.
        AudioSource[] cs = scene.GetComponentsInChildren<AudioSource>(true);
        for(int i = 0; i < cs.Length; i++)
        {
            SetSceneSoundMixer(cs[i]);
        }
    }

    public void SetSceneMusicMixer(AudioSource one)
    {
        addSoundMixer(10, one);
    }

    public void SetSceneSoundMixer(AudioSource one)
    {
        addSoundMixer(11, one);
    }
    
    public void SetEffectSoundMixer(AudioSource one)
    {
        addSoundMixer(20, one);
    }

    public void SetUISoundMixer(AudioSource one)
    {
        // UI sounds use the same code, 20, as effects, so both go to the soundeffect group.
        addSoundMixer(20, one);
    }

    /// <summary>
    /// The codes are 10 for music, 11 for scene sound and 20 for effects; any other code leaves the
    /// source's output unchanged.
    /// </summary>
    private void addSoundMixer(int type, AudioSource one)
    {
        switch (type)
        {
            case 10://music
                one.outputAudioMixerGroup = backgroundMusic;
                break;
            case 11://反正声音统一
                one.outputAudioMixerGroup = backgroundSoundEffects;
                break;
            case 20://sound
                one.outputAudioMixerGroup = soundeffect;
                break;
        }
    }

    //这是指定总音量
    private float mainVol = 1;

    public void setmainVol()
    {
        // These setters convert the 0 to 1 value to decibels and use the same names as Start.
        setValue(mainMixer, "mainVol", mainVol);
    }


    //这是指定音乐
    private float musicVol = 1;

    public void setmusicVol()
    {
        setValue(musicMixer, "musicMasterVol", musicVol);
    }

    //这是指定环境音效
    private float soundVol = 1;
    
    public void setsoundVol()
    {
        setValue(soundMixer, "soundMasterVol", soundVol);
    }

}
