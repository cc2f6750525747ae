// Stand-in for UnityEngine audio (engine): AudioSource keeps clip/volume/loop and reports playing for the clip's length; no sound.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        bool started; float startTime;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying => started && clip != null && (loop || Time.realtimeSinceStartup - startTime < clip.length);
        public void Play() { started = clip != null; startTime = Time.realtimeSinceStartup; }
        public void Stop() { started = false; }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }
}
