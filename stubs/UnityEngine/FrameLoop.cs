// Stand-in for the engine's player loop and Time (engine): FrameLoop.Step(deltaTime) runs one frame of messages, physics, coroutines and destroys.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class FrameLoop
    {
        // Raised once per frame after Update, before coroutines and LateUpdate (tweens, timers of the replacements).
        public static event Action Tick;
        // Raised on each fixed step after FixedUpdate (2D physics and trigger messages).
        public static event Action Physics;
        // Raised by Reset, so the replacements drop what they had scheduled for the old world.
        public static event Action Resetting;

        internal static readonly List<Object> pendingDestroys = new List<Object>();
        internal static readonly List<(Object obj, float at)> delayedDestroys = new List<(Object, float)>();
        static double fixedAccum;
        static bool stepping;

        public static void Step(float deltaTime)
        {
            if (stepping) throw new InvalidOperationException("FrameLoop.Step called from inside a frame.");
            stepping = true;
            try
            {
                Behaviour.all.RemoveAll(b => b.destroyed);
                Time.Advance(deltaTime);
                RunStarts();
                fixedAccum += Time.deltaTime;
                while (Time.fixedDeltaTime > 0 && fixedAccum + 1e-5 >= Time.fixedDeltaTime)
                {
                    fixedAccum -= Time.fixedDeltaTime;
                    Time.inFixed = true;
                    try
                    {
                        Each(m => m.FixedUpdate);
                        Raise(Physics);
                        Coroutines.Resume(Coroutines.Fixed);
                    }
                    finally { Time.inFixed = false; }
                }
                Each(m => m.Update);
                Raise(Tick);
                Coroutines.RunInvokes();
                Coroutines.Resume(Coroutines.Next);
                Each(m => m.LateUpdate);
                Coroutines.Resume(Coroutines.EndOfFrame);
                DestroyPending();
                SceneManager.EndOfFrame();
                Input.EndOfFrame();
            }
            finally { stepping = false; }
        }

        // Lets the host hold a prefab: the object keeps its components and values but is out of the scene
        // (no messages, not found, kept across scene loads); Instantiate clones it into the scene.
        // With a path, Resources.Load finds it there, as a prefab in the host's Resources folder.
        public static GameObject MakePrefab(GameObject prefab, string resourcesPath = null)
        {
            if (resourcesPath != null) Resources.assets[resourcesPath] = prefab;
            prefab.asset = true;
            prefab.HierarchyChanged();
            return prefab;
        }

        // Destroys every object at once and rewinds Time and the scene (for tests).
        public static void Reset()
        {
            foreach (var g in GameObject.all.ToArray()) if (!g.destroyed && g.transform.parent == null) g.DestroyNow();
            foreach (var g in GameObject.all.ToArray()) g.DestroyNow();
            GameObject.all.Clear();
            Behaviour.all.Clear();
            pendingDestroys.Clear();
            delayedDestroys.Clear();
            Coroutines.Clear();
            Resources.assets.Clear();
            Resetting?.Invoke();
            fixedAccum = 0;
            Time.Reset();
            SceneManager.Reset();
            Input.Reset();
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 8; pass++)
            {
                bool any = false;
                foreach (var b in Behaviour.all.ToArray())
                {
                    if (b.destroyed || !b.live || b.started) continue;
                    b.started = any = true;
                    if (b.Call(b.Msgs.Start) is System.Collections.IEnumerator e && b is MonoBehaviour mb) mb.StartCoroutine(e);
                }
                if (!any) break;
            }
        }

        static void Each(Func<Messages, Msg> pick)
        {
            foreach (var b in Behaviour.all.ToArray())
            {
                if (b.destroyed || !b.live || !b.started) continue;
                Msg m = pick(b.Msgs);
                if (m != null) b.Call(m);
            }
        }

        static void Raise(Action handlers)
        {
            if (handlers == null) return;
            foreach (Action h in handlers.GetInvocationList())
                try { h(); } catch (Exception e) { Debug.LogException(e); }
        }

        static void DestroyPending()
        {
            for (int i = delayedDestroys.Count - 1; i >= 0; i--)
                if (Time.time >= delayedDestroys[i].at) { pendingDestroys.Add(delayedDestroys[i].obj); delayedDestroys.RemoveAt(i); }
            for (int pass = 0; pass < 8 && pendingDestroys.Count > 0; pass++)
            {
                var list = pendingDestroys.ToArray();
                pendingDestroys.Clear();
                foreach (var o in list) Object.DestroyImmediate(o);
            }
        }
    }

    public static class Time
    {
        static double t, ut, rt, level;
        static float dt, udt;
        internal static bool inFixed;

        public static float deltaTime => inFixed ? fixedDeltaTime : dt;
        public static float unscaledDeltaTime => udt;
        public static float time => (float)t;
        // Advances with the frame loop (not the wall clock), unaffected by timeScale.
        public static float realtimeSinceStartup => (float)rt;
        public static float timeSinceLevelLoad => (float)level;
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 1f / 3f;

        internal static void Advance(float d)
        {
            udt = d; dt = d * timeScale;
            t += dt; ut += d; rt += d; level += dt;
            frameCount++;
        }
        internal static void LevelLoaded() => level = 0;
        internal static void Reset()
        {
            t = ut = rt = level = 0; dt = udt = 0;
            frameCount = 0; timeScale = 1f; fixedDeltaTime = 0.02f; maximumDeltaTime = 1f / 3f;
        }
    }
}
