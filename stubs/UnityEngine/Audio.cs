// Stand-in for the engine's audio (UnityEngine, UnityEngine.Audio): sources play nothing and write
// one log line naming the sound; with no clip a sound ends at once, a looping one runs until
// stopped. Mixers keep the values of the parameters they expose.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }

    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> exposed = new Dictionary<string, float>();
        public AudioMixer(params string[] exposedParameters)
        {
            foreach (string p in exposedParameters)
                exposed[p] = 0;
        }
        /// <summary>False, and nothing set, for a name the mixer does not expose.</summary>
        public bool SetFloat(string name, float value)
        {
            if (!exposed.ContainsKey(name))
                return false;
            exposed[name] = value;
            return true;
        }
        public bool GetFloat(string name, out float value) => exposed.TryGetValue(name, out value);
    }
}

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        bool playing;
        public bool loop;
        public bool playOnAwake = true;
        public AudioMixerGroup outputAudioMixerGroup;
        public bool isPlaying => playing && loop && isActiveAndEnabled;

        public void Play()
        {
            playing = true;
            Debug.Log("[sound] " + name);
        }
        public void Stop() => playing = false;
    }
}
