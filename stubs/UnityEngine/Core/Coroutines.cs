// Stand-in for the engine's coroutine scheduler and yield instructions (engine): coroutines resumed by the frame loop, Invoke timers.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int kind, frame;
        internal float until;
        internal object waitOn;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    // Yielded like a nested IEnumerator: the coroutine waits while keepWaiting is true.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float until = -1;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (until < 0) until = Time.realtimeSinceStartup + waitTime;
                if (Time.realtimeSinceStartup < until) return true;
                until = -1;
                return false;
            }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        /// <summary>
        /// AsyncOperation here does nothing with this flag; in Unity, false holds a scene load at
        /// 0.9 progress until it is set back to true.
        /// </summary>
        public bool allowSceneActivation { get; set; } = true;
        internal void Finish() { progress = 1f; isDone = true; }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    internal static class Coroutines
    {
        internal const int Next = 0, Seconds = 1, EndOfFrame = 2, Fixed = 3, OtherCoroutine = 4, Operation = 5;
        static readonly List<Coroutine> running = new List<Coroutine>();
        sealed class Inv { public MonoBehaviour owner; public string name; public float at, rate; public int frame; public bool gone; }
        static readonly List<Inv> invokes = new List<Inv>();

        internal static void Clear() { foreach (var c in running) c.done = true; running.Clear(); invokes.Clear(); }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) { Debug.LogError("Coroutine couldn't be started: routine is null"); return null; }
            if (owner.destroyed || owner.gameObject == null || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, root = routine };
            c.stack.Push(routine);
            running.Add(c);
            Advance(c);
            return c;
        }

        // Runs the coroutine until it yields something to wait for (nested enumerators run at once, as the engine does).
        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                if (c.stack.Count == 0)
                {
                    c.done = true;
                    // a coroutine waiting on this one goes on at once
                    foreach (var w in running.ToArray()) if (!w.done && w.kind == OtherCoroutine && w.waitOn == c) Advance(w);
                    return;
                }
                IEnumerator e = c.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex, c.owner); c.done = true; return; }
                if (c.done) return;
                if (!more) { c.stack.Pop(); continue; }
                object y = e.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.frame = Time.frameCount;
                c.waitOn = y;
                switch (y)
                {
                    case WaitForSeconds w: c.kind = Seconds; c.until = Time.time + w.seconds; break;
                    case WaitForEndOfFrame _: c.kind = EndOfFrame; break;
                    case WaitForFixedUpdate _: c.kind = Fixed; break;
                    case Coroutine other: if (other.done) continue; c.kind = OtherCoroutine; break;
                    case AsyncOperation _: c.kind = Operation; break;
                    default: c.kind = Next; break;
                }
                return;
            }
        }

        internal static void Resume(int phase)
        {
            if (running.Count == 0) return;
            foreach (var c in running.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                bool later = Time.frameCount > c.frame;
                bool ready = c.kind switch
                {
                    Next => phase == Next && later,
                    Seconds => phase == Next && later && Time.time >= c.until,
                    EndOfFrame => phase == EndOfFrame,
                    Fixed => phase == Fixed,
                    OtherCoroutine => phase == Next && ((Coroutine)c.waitOn).done,
                    _ => phase == Next && ((AsyncOperation)c.waitOn).isDone,
                };
                if (ready) Advance(c);
            }
            running.RemoveAll(c => c.done);
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (var c in running) if (ReferenceEquals(c.owner, owner) && match(c)) c.done = true;
        }
        internal static void StopAll(Behaviour owner)
        {
            foreach (var c in running) if (ReferenceEquals(c.owner, owner)) c.done = true;
        }

        internal static void AddInvoke(MonoBehaviour owner, string name, float time, float rate)
            => invokes.Add(new Inv { owner = owner, name = name, at = Time.time + time, rate = rate, frame = Time.frameCount });

        internal static void CancelInvokes(Behaviour owner, string name)
        {
            foreach (var i in invokes) if (ReferenceEquals(i.owner, owner) && (name == null || i.name == name)) i.gone = true;
            invokes.RemoveAll(i => i.gone);
        }

        internal static void RunInvokes()
        {
            if (invokes.Count == 0) return;
            foreach (var i in invokes.ToArray())
            {
                if (i.gone) continue;
                if (i.owner.destroyed) { i.gone = true; continue; }
                if (Time.frameCount <= i.frame || Time.time < i.at) continue;
                if (i.rate > 0) { i.at += i.rate; i.frame = Time.frameCount; } else i.gone = true;
                i.owner.Message(i.name, null);
            }
            invokes.RemoveAll(i => i.gone);
        }
    }
}
