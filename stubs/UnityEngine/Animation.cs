// Plain stand-in for Unity's legacy Animation component (clips with timed events); not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A clip made by the host (Host.Clip): a length, once or looping, and events that call a
    /// method by name on the object's scripts.</summary>
    public sealed class AnimationClip : Object
    {
        public float length { get; internal set; }
        internal bool loop;
        internal List<(float time, string method)> events = new List<(float, string)>();
        /// <summary>The parameter an event passes to its method (Unity's AnimationEvent.floatParameter ...).</summary>
        internal Dictionary<string, object> args = new Dictionary<string, object>();
    }

    public sealed class AnimationState : TrackedReference
    {
        internal AnimationClip clip;
        internal bool playing, fresh;
        internal int version;
        public string name { get; internal set; }
        public float speed { get; set; } = 1;
        public float time { get; set; }
        public float length => clip.length;

        internal void Halt() { playing = false; time = 0; version++; }
    }

    /// <summary>Plays clips by name; playing advances by scaled time × speed and fires the clip's events.</summary>
    public sealed class Animation : Behaviour, IEnumerable
    {
        List<AnimationState> states = new List<AnimationState>();
        readonly List<AnimationState> queued = new List<AnimationState>();

        public AnimationState this[string name] => states.Find(s => s.name == name);
        public IEnumerator GetEnumerator() => states.ToArray().GetEnumerator();
        bool isPlaying => states.Exists(s => s.playing);

        public void AddClip(AnimationClip clip, string newName)
        {
            AnimationState s = this[newName];
            if (s == null) states.Add(s = new AnimationState { name = newName });
            s.clip = clip;
        }

        /// <summary>Plays the clip and stops the others; a clip already playing goes on where it is.</summary>
        public bool Play(string animation)
        {
            AnimationState s = this[animation];
            if (s == null) return false;
            queued.Clear();
            foreach (AnimationState o in states) if (o != s && o.playing) o.Halt();
            if (!s.playing) { s.Halt(); s.playing = true; s.fresh = true; }
            return true;
        }

        public void CrossFade(string animation, float fadeLength) => Play(animation);

        /// <summary>Plays once the clips now playing have ended (now if none is).</summary>
        public AnimationState CrossFadeQueued(string animation, float fadeLength)
        {
            AnimationState s = this[animation];
            if (s == null) return null;
            if (isPlaying) queued.Add(s);
            else Play(animation);
            return s;
        }

        public void Stop()
        {
            queued.Clear();
            foreach (AnimationState s in states) s.Halt();
        }

        public bool IsPlaying(string name) => this[name]?.playing == true;

        internal void Advance(float dt)
        {
            foreach (AnimationState s in states.ToArray())
                if (s.playing) AdvanceState(s, dt * s.speed);
            if (queued.Count > 0 && !isPlaying && !destroyed)
            {
                var rest = queued.GetRange(1, queued.Count - 1);
                Play(queued[0].name);
                queued.AddRange(rest);
            }
        }

        void AdvanceState(AnimationState s, float d)
        {
            if (d <= 0 && !s.fresh) return;
            float from = s.time, to = from + Math.Max(0, d), length = s.clip.length;
            bool inclusive = s.fresh;
            s.fresh = false;
            int version = s.version;
            while (true)
            {
                if (!Fire(s, from, Math.Min(to, length), inclusive, version)) return;
                if (to < length - 1e-5f) { s.time = to; return; }
                if (!s.clip.loop || length <= 0) { s.Halt(); return; }
                to -= length;
                from = 0;
                inclusive = true;
            }
        }

        bool Fire(AnimationState s, float from, float to, bool inclusive, int version)
        {
            foreach (var (t, method) in s.clip.events)
            {
                if (!(t > from + 1e-5f || (inclusive && t >= from)) || t > to + 1e-5f) continue;
                if (!Host.SendMessage(go, method, s.clip.args.GetValueOrDefault(method)))
                    Debug.LogError($"AnimationEvent '{method}' on animation '{s.name}' has no receiver!");
                if (destroyed || s.version != version || !s.playing) return false;
            }
            return true;
        }

        internal override void CopyFrom(Component source, IDictionary<Object, Object> map)
        {
            on = ((Behaviour)source).on;
            foreach (AnimationState s in ((Animation)source).states) AddClip(s.clip, s.name);
        }
    }
}
