// Stand-in for Unity's legacy Animation, AnimationClip and AnimationState (clip bookkeeping and play time, no posing).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public sealed class AnimationClip : Object
    {
        public float length { get; set; }
        public WrapMode wrapMode { get; set; }
    }

    public sealed class AnimationState
    {
        internal AnimationClip stateClip;
        string stateName;
        float stateSpeed = 1f, stateTime, lastTime;
        bool on;

        public string name => stateName;
        public AnimationClip clip => stateClip;
        public float length => stateClip.length;
        public float speed { get { Sync(); return stateSpeed; } set { Sync(); stateSpeed = value; } }
        public float time { get { Sync(); return stateTime; } set { Sync(); stateTime = value; } }
        public bool enabled { get { Sync(); return on; } set { Sync(); on = value; } }

        internal static AnimationState Make(AnimationClip clip, string name) => new AnimationState { stateClip = clip, stateName = name };

        // Advances the play time by the game time passed since the last look; a non-looping clip stops at its end.
        void Sync()
        {
            float now = Time.time;
            if (on)
            {
                stateTime += (now - lastTime) * stateSpeed;
                WrapMode w = stateClip.wrapMode;
                if (w != WrapMode.Loop && w != WrapMode.PingPong && w != WrapMode.ClampForever && (stateTime >= length || stateTime < 0f))
                {
                    on = false;
                    stateTime = 0f;
                }
            }
            lastTime = now;
        }

        internal void Start()
        {
            Sync();
            if (!on) stateTime = 0f;
            on = true;
        }
    }

    public sealed class Animation : Behaviour
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationClip clip { get; set; }
        public AnimationState this[string name] => name != null && states.TryGetValue(name, out var s) ? s : null;
        public bool IsPlaying(string name) => this[name]?.enabled == true;
        public AnimationClip GetClip(string name) => this[name]?.clip;

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null) { Debug.LogError("Animation.AddClip: the clip for '" + newName + "' is null"); return; }
            states[newName] = AnimationState.Make(clip, newName);
        }

        public bool Play()
        {
            if (clip == null) return false;
            string name = states.Values.FirstOrDefault(s => s.clip == clip)?.name;
            if (name == null) AddClip(clip, name = clip.name);
            return Play(name);
        }

        // Stops the other clips; a clip that is still playing goes on without rewinding.
        public bool Play(string name)
        {
            AnimationState state = this[name];
            if (state == null) return false;
            foreach (var s in states.Values) if (s != state) s.enabled = false;
            state.Start();
            return true;
        }

        /// <summary>
        /// Switches at once and ignores fadeLength, unlike Unity, which blends from the current
        /// animation over fadeLength seconds.
        /// </summary>
        public void CrossFade(string name, float fadeLength = 0.3f) => Play(name);
    }
}
