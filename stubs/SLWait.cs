// Small working replacement for the SL.Wait timer library used by the game; not its code.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SL.Wait
{
    /// <summary>Runs an action after a number of scaled seconds, once or repeatedly, once started.</summary>
    public class Wait
    {
        readonly float seconds;
        readonly Action action;
        int times = 1, done;
        float elapsed;
        bool running;
        WaitRunner owner;

        Wait(float seconds, Action action) { this.seconds = seconds; this.action = action; }

        public static Wait Seconds(float seconds, Action action) => new Wait(seconds, action);

        /// <summary>Runs the action this many times, every interval; 0 repeats forever.</summary>
        public Wait Repeat(int times) { this.times = times; return this; }

        public Wait Start()
        {
            running = true; elapsed = 0; done = 0;
            if (!owner || !owner.Has(this)) owner = WaitRunner.Add(this);
            return this;
        }

        public void Stop() => running = false;

        /// <summary>Advances by dt; returns false once the wait is over.</summary>
        internal bool Step(float dt)
        {
            if (!running) return false;
            elapsed += dt;
            while (running && elapsed >= seconds - 1e-5f) // tolerance for summed frame times
            {
                elapsed -= seconds;
                done++;
                if (times > 0 && done >= times) running = false;
                try { action?.Invoke(); }
                catch (Exception e) { Debug.LogException(e); }
                if (seconds <= 0) break;
            }
            return running;
        }
    }

    /// <summary>Hidden DontDestroyOnLoad object that advances every started wait by scaled time each frame (in LateUpdate).</summary>
    internal class WaitRunner : MonoBehaviour
    {
        static WaitRunner instance;
        readonly List<Wait> waits = new List<Wait>();

        internal bool Has(Wait w) => waits.Contains(w);

        internal static WaitRunner Add(Wait w)
        {
            if (!instance)
            {
                var go = new GameObject("[SL.Wait]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                instance = go.AddComponent<WaitRunner>();
            }
            instance.waits.Add(w);
            return instance;
        }

        public void LateUpdate() // after Update, coroutines and animations
        {
            float dt = Time.deltaTime;
            foreach (var w in waits.ToArray())
                if (!w.Step(dt)) waits.Remove(w);
        }
    }
}
