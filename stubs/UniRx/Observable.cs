// Plain stand-in for UniRx (Observable.EveryGameObjectUpdate, Observable.FromCoroutine, Subscribe), written from the game's callers.
// Both run on a hidden dispatcher object that is kept across scene loads: updates from its Update, coroutines through
// the engine's coroutine scheduler. Disposing a subscription stops it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using UnityEngine;

namespace UniRx
{
    public struct Unit { }

    public static class Observable
    {
        /// Emits the frame number once per frame, from the dispatcher's Update.
        public static IObservable<long> EveryGameObjectUpdate()
        {
            return new AnonymousObservable<long>(o => MainThreadDispatcher.Instance.AddUpdate(() => o.OnNext(Time.frameCount)));
        }

        /// Starts the coroutine on the dispatcher when subscribed; emits once and completes when it ends.
        public static IObservable<Unit> FromCoroutine(Func<IEnumerator> coroutine)
        {
            return new AnonymousObservable<Unit>(o => MainThreadDispatcher.Instance.Run(coroutine(), o));
        }
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source) { return source.Subscribe(new ActionObserver<T>(null)); }
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) { return source.Subscribe(new ActionObserver<T>(onNext)); }
    }

    sealed class AnonymousObservable<T> : IObservable<T>
    {
        readonly Func<IObserver<T>, IDisposable> subscribe;
        public AnonymousObservable(Func<IObserver<T>, IDisposable> subscribe) { this.subscribe = subscribe; }
        public IDisposable Subscribe(IObserver<T> observer) { return subscribe(observer); }
    }

    sealed class ActionObserver<T> : IObserver<T>
    {
        readonly Action<T> onNext;
        public ActionObserver(Action<T> onNext) { this.onNext = onNext; }
        public void OnNext(T value) { onNext?.Invoke(value); }
        public void OnError(Exception error) { ExceptionDispatchInfo.Capture(error).Throw(); }
        public void OnCompleted() { }
    }

    sealed class ActionDisposable : IDisposable
    {
        Action onDispose;
        public ActionDisposable(Action onDispose) { this.onDispose = onDispose; }
        public void Dispose() { Action a = onDispose; onDispose = null; a?.Invoke(); }
    }

    /// Holds the latest of a chain of disposables (a rescheduled action); disposing it disposes the current one.
    sealed class SerialDisposable : IDisposable
    {
        IDisposable current;
        bool disposed;
        public void Set(IDisposable next) { if (disposed) next.Dispose(); else current = next; }
        public void Dispose() { disposed = true; current?.Dispose(); current = null; }
    }

    /// The hidden object that runs updates, delayed actions and coroutines; it is made on first use and kept across
    /// scene loads. Destroying it (quitting) ends everything it ran.
    sealed class MainThreadDispatcher : MonoBehaviour
    {
        static MainThreadDispatcher instance;
        readonly List<Entry> updates = new List<Entry>();

        sealed class Entry : IDisposable
        {
            internal Action action;
            internal bool disposed;
            public void Dispose() { disposed = true; }
        }

        // Made while a scene was being built, it missed its activation: catch it up before the next frame.
        static MainThreadDispatcher()
        {
            EngineLoop.BeforeFrame += () => { if (instance && !instance.enabledCalled) EngineLoop.Activate(instance.gameObject); };
        }

        internal static MainThreadDispatcher Instance
        {
            get
            {
                if (!instance)
                {
                    var go = new GameObject("MainThreadDispatcher");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<MainThreadDispatcher>();
                }
                return instance;
            }
        }

        internal IDisposable AddUpdate(Action action)
        {
            var e = new Entry { action = action };
            updates.Add(e);
            return e;
        }

        void Update()
        {
            updates.RemoveAll(e => e.disposed);
            foreach (Entry e in updates.ToArray())
            {
                if (e.disposed) continue;
                try { e.action(); }
                catch (Exception ex) { EngineLoop.Report(ex); }
            }
        }

        /// Runs the action on the first later frame on which the clock has reached now + seconds.
        internal IDisposable Schedule(Func<float> clock, double seconds, Action action)
        {
            Coroutine c = StartCoroutine(Delay(clock, clock() + seconds, action));
            return new ActionDisposable(() => { if (this) StopCoroutine(c); });
        }

        static IEnumerator Delay(Func<float> clock, double at, Action action)
        {
            do yield return null; while (clock() < at - 1e-4);
            action();
        }

        internal IDisposable Run(IEnumerator routine, IObserver<Unit> observer)
        {
            Coroutine c = StartCoroutine(Wrap(routine, observer));
            return new ActionDisposable(() => { if (this) StopCoroutine(c); });
        }

        static IEnumerator Wrap(IEnumerator routine, IObserver<Unit> observer)
        {
            yield return routine;
            observer.OnNext(default(Unit));
            observer.OnCompleted();
        }
    }
}
