// Replacement for UniRx: Observable factories (timers on the frame loop's game time), operators, Subscribe and AddTo.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    public static class Observable
    {
        private const float Epsilon = 1e-5f;

        internal static global::IObservable<T> Create<T>(Func<IObserver<T>, IDisposable> subscribe) => new AnonymousObservable<T>(subscribe);

        // One value (0) once `dueTime` of scaled game time has passed, then completion.
        public static global::IObservable<long> Timer(TimeSpan dueTime)
        {
            float due = (float)dueTime.TotalSeconds;
            return Create<long>(o =>
            {
                float elapsed = 0f;
                return FrameScheduler.Add(() =>
                {
                    elapsed += Time.deltaTime;
                    if (elapsed < due - Epsilon) return true;
                    o.OnNext(0L);
                    o.OnCompleted();
                    return false;
                });
            });
        }

        // 0, 1, 2, ... each `period` of scaled game time (at most one per frame).
        public static global::IObservable<long> Interval(TimeSpan period)
        {
            float every = (float)period.TotalSeconds;
            return Create<long>(o =>
            {
                float elapsed = 0f;
                long n = 0;
                return FrameScheduler.Add(() =>
                {
                    elapsed += Time.deltaTime;
                    if (elapsed < every - Epsilon) return true;
                    elapsed = Math.Max(0f, elapsed - every);
                    o.OnNext(n++);
                    return true;
                });
            });
        }

        public static global::IObservable<int> Range(int start, int count)
        {
            // A negative count gives an empty sequence here, where UniRx's Range throws
            // ArgumentOutOfRangeException.
            return Create<int>(o =>
            {
                for (int i = 0; i < count; i++) o.OnNext(start + i);
                o.OnCompleted();
                return null;
            });
        }

        public static global::IObservable<T> FromEvent<T>(Action<Action<T>> addHandler, Action<Action<T>> removeHandler)
        {
            return Create<T>(o =>
            {
                Action<T> handler = o.OnNext;
                addHandler(handler);
                return new ActionDisposable(() => removeHandler(handler));
            });
        }

        public static global::IObservable<TResult> OfType<TSource, TResult>(this System.IObservable<TSource> source)
        {
            return Create<TResult>(o => source.Subscribe(new Observer<TSource>(x => { if (x is TResult r) o.OnNext(r); }, o.OnError, o.OnCompleted)));
        }

        public static global::IObservable<T> ToObservable<T>(this IEnumerable<T> source)
        {
            return Create<T>(o =>
            {
                foreach (T x in source) o.OnNext(x);
                o.OnCompleted();
                return null;
            });
        }

        // Reports the operation's progress each frame; when it is done, delivers it and completes.
        public static global::IObservable<T> AsAsyncOperationObservable<T>(this T asyncOperation, IProgress<float> progress = null) where T : AsyncOperation
        {
            return Create<T>(o => FrameScheduler.Add(() =>
            {
                progress?.Report(asyncOperation.progress);
                if (!asyncOperation.isDone) return true;
                o.OnNext(asyncOperation);
                o.OnCompleted();
                return false;
            }));
        }
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this System.IObservable<T> source) => source.Subscribe(new Observer<T>(null, null, null));
        public static IDisposable Subscribe<T>(this System.IObservable<T> source, Action<T> onNext) => source.Subscribe(new Observer<T>(onNext, null, null));
        public static IDisposable Subscribe<T>(this System.IObservable<T> source, Action<T> onNext, Action<Exception> onError) => source.Subscribe(new Observer<T>(onNext, onError, null));
    }

    public static class DisposableExtensions
    {
        public static T AddTo<T>(this T disposable, CompositeDisposable container) where T : IDisposable
        {
            container.Add(disposable);
            return disposable;
        }

        // Disposed when the GameObject is destroyed (at once if it is already gone).
        public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable
        {
            if (gameObject == null) { disposable.Dispose(); return disposable; }
            // This stub only adds the disposable to a helper's list. UniRx's AddTo also watches an
            // object that has never been active, because Unity sends no OnDestroy to such an
            // object.
            var trigger = gameObject.GetComponent<DisposeOnDestroy>() ?? gameObject.AddComponent<DisposeOnDestroy>();
            trigger.disposables.Add(disposable);
            return disposable;
        }

        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
            => AddTo(disposable, component == null ? null : component.gameObject);
    }

    // Hidden helper put on a GameObject by AddTo: disposes what was added when the object is destroyed.
    internal sealed class DisposeOnDestroy : MonoBehaviour
    {
        internal readonly CompositeDisposable disposables = new CompositeDisposable();
        private void OnDestroy() => disposables.Dispose();
    }
}
