// Stand-in for Unity's AudioClip, AudioSource and AudioListener (play state over game time, no sound).
using System;

namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }
        /// <summary>
        /// Takes a length in seconds and holds no sample data, unlike Unity's AudioClip.Create,
        /// which takes a sample count, a channel count and a frequency.
        /// </summary>
        public static AudioClip Create(string name, float length) => new AudioClip { name = name, length = length };
    }

    public sealed class AudioSource : Behaviour
    {
        bool playing;
        float startedAt;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public float dopplerLevel { get; set; } = 1f;
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public int priority { get; set; } = 128;
        public AudioRolloffMode rolloffMode { get; set; }

        float Played => (Time.time - startedAt) * Math.Abs(pitch);

        // Playing from Play until Stop, or until the clip has run out when not looping.
        public bool isPlaying => playing && clip != null && (loop || Played < clip.length);

        public void Play()
        {
            playing = clip != null;
            startedAt = Time.time;
        }

        public void Stop() => playing = false;
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }

        internal static void HostReset() { volume = 1f; pause = false; }
    }
}
