// Replacement for UniRx: Unit, disposables, observers, subjects, reactive properties and the frame-loop scheduler.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    [Serializable]
    public struct Unit : IEquatable<Unit>
    {
        public static Unit Default => default(Unit);
        public bool Equals(Unit other) => true;
        public override bool Equals(object obj) => obj is Unit;
        public override int GetHashCode() => 0;
        public override string ToString() => "()";
    }

    /// <summary>
    /// UniRx's CompositeDisposable is also a collection of its disposables, with Remove, Count and
    /// IsDisposed; this stub has only Add, Clear and Dispose.
    /// </summary>
    public sealed class CompositeDisposable : IDisposable
    {
        private readonly List<IDisposable> items = new List<IDisposable>();
        private bool disposed;

        public void Add(IDisposable item)
        {
            if (item == null) return;
            if (disposed) item.Dispose(); else items.Add(item);
        }

        public void Clear()
        {
            var all = items.ToArray();
            items.Clear();
            foreach (var d in all) d.Dispose();
        }

        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            Clear();
        }
    }

    public class Progress<T> : IProgress<T>
    {
        private readonly Action<T> report;
        public Progress(Action<T> report) { this.report = report; }
        public void Report(T value) => report(value);
    }

    internal sealed class ActionDisposable : IDisposable
    {
        private Action action;
        internal static readonly IDisposable Empty = new ActionDisposable(null);
        internal ActionDisposable(Action action) { this.action = action; }
        public void Dispose() { var a = action; action = null; a?.Invoke(); }
    }

    // Forwards to the callbacks until disposed, completed or failed; without an error callback an error is thrown, as in UniRx.
    internal sealed class Observer<T> : IObserver<T>, IDisposable
    {
        private Action<T> onNext;
        private Action<Exception> onError;
        private Action onCompleted;
        internal IDisposable upstream;
        internal bool IsStopped => onNext == null;

        internal Observer(Action<T> onNext, Action<Exception> onError, Action onCompleted)
        {
            this.onNext = onNext ?? (_ => { });
            this.onError = onError ?? (e => throw e);
            this.onCompleted = onCompleted ?? (() => { });
        }

        public void OnNext(T value) => onNext?.Invoke(value);
        public void OnError(Exception error) { var e = onError; Stop(); e?.Invoke(error); }
        public void OnCompleted() { var c = onCompleted; Stop(); c?.Invoke(); }
        public void Dispose() { Stop(); }

        private void Stop()
        {
            onNext = null; onError = null; onCompleted = null;
            var u = upstream; upstream = null; u?.Dispose();
        }
    }

    // A cold observable: each subscription runs `subscribe` for its own observer.
    internal sealed class AnonymousObservable<T> : global::IObservable<T>
    {
        private readonly Func<IObserver<T>, IDisposable> subscribe;
        internal AnonymousObservable(Func<IObserver<T>, IDisposable> subscribe) { this.subscribe = subscribe; }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            var o = observer as Observer<T> ?? new Observer<T>(observer.OnNext, observer.OnError, observer.OnCompleted);
            var d = subscribe(o) ?? ActionDisposable.Empty;
            if (o.IsStopped) d.Dispose(); else o.upstream = d;
            return o;
        }
    }

    public class Subject<T> : global::IObservable<T>, IObserver<T>
    {
        private readonly List<IObserver<T>> observers = new List<IObserver<T>>();
        private bool stopped;

        public void OnNext(T value) { if (!stopped) foreach (var o in observers.ToArray()) o.OnNext(value); }
        public void OnError(Exception error) { if (stopped) return; stopped = true; foreach (var o in observers.ToArray()) o.OnError(error); observers.Clear(); }
        public void OnCompleted() { if (stopped) return; stopped = true; foreach (var o in observers.ToArray()) o.OnCompleted(); observers.Clear(); }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            // A subscriber that arrives after OnError gets OnCompleted here, whereas UniRx's
            // Subject passes it the stored error through OnError.
            if (stopped) { observer.OnCompleted(); return ActionDisposable.Empty; }
            observers.Add(observer);
            return new ActionDisposable(() => observers.Remove(observer));
        }
    }

    /// <summary>
    /// UniRx's ReactiveProperty also has Dispose, which completes its subscribers, and
    /// SetValueAndForceNotify. This stub has neither, so its subscribers are never completed, and
    /// setting an equal value never notifies them.
    /// </summary>
    [Serializable]
    public class ReactiveProperty<T> : global::IObservable<T>
    {
        [SerializeField] private T value;
        private readonly Subject<T> changed = new Subject<T>();

        public ReactiveProperty() { }
        public ReactiveProperty(T initialValue) { value = initialValue; }

        public T Value
        {
            get => value;
            set
            {
                if (EqualityComparer<T>.Default.Equals(this.value, value)) return;
                this.value = value;
                changed.OnNext(value);
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            observer.OnNext(value);
            return changed.Subscribe(observer);
        }

        public override string ToString() => value == null ? "null" : value.ToString();
    }

    [Serializable]
    public class IntReactiveProperty : ReactiveProperty<int>
    {
        public IntReactiveProperty() { }
        public IntReactiveProperty(int initialValue) : base(initialValue) { }
    }

    // Runs per-frame steps on the engine's frame loop (after Update); a step returns false when it is finished.
    // A step added during a frame first runs on the next one; errors are logged like the engine logs them.
    internal static class FrameScheduler
    {
        private sealed class Item { internal Func<bool> step; internal int bornFrame; internal bool done; }
        private static readonly List<Item> items = new List<Item>();
        private static bool hooked;

        internal static IDisposable Add(Func<bool> step)
        {
            if (!hooked) { hooked = true; FrameLoop.Tick += Update; FrameLoop.Resetting += items.Clear; }
            var item = new Item { step = step, bornFrame = Time.frameCount };
            items.Add(item);
            return new ActionDisposable(() => item.done = true);
        }

        private static void Update()
        {
            int frame = Time.frameCount;
            foreach (var item in items.ToArray())
            {
                if (item.done || item.bornFrame == frame) continue;
                try { if (!item.step()) item.done = true; }
                catch (Exception e) { item.done = true; Debug.LogError(e); }
            }
            items.RemoveAll(i => i.done);
        }
    }
}
