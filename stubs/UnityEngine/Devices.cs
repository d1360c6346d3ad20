// Stand-in for the Unity engine's sound, particle and animation devices: they keep their state
// and make no sound or picture here.
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        /// <summary>Removes the live particles; there are none to draw here.</summary>
        public void Clear() { }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        private bool _paused;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; _paused = false; }
        public void Stop() { isPlaying = _paused = false; }
        public void Pause() { _paused = isPlaying; isPlaying = false; }
        public void UnPause() { isPlaying |= _paused; _paused = false; }
        /// <summary>Plays a clip over the source; no sound here.</summary>
        public void PlayOneShot(AudioClip clip) { }
    }

    public class Animator : Behaviour
    {
        public readonly HashSet<string> triggers = new HashSet<string>();

        public void SetTrigger(string name)
        {
            triggers.Add(name);
            Debug.Log(string.Format("Animator {0}: {1}", gameObject.name, name));
        }

        public void ResetTrigger(string name) { triggers.Remove(name); }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> _values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            _values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) { return _values.TryGetValue(name, out value); }
    }
}
