/*
 * Plays a set of child effects together as one effect and reports completion once the longest
 * child's duration has passed. Awake caches that maximum. Play starts every child and schedules a
 * main-thread callback at the current time plus Duration. Stop and OnDestroy dispose that pending
 * callback so it never fires.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace TimeManagerEngine
{
    public sealed class CompositeEffect : Effect
    {
        [SerializeField]
        List<Effect> effects = new List<Effect>();
        float duration;
        IDisposable disposable;

        public override float Duration
        {
            get
            {
                return duration;
            }
        }

        void Awake()
        {
            duration = effects.Select(effect => effect.Duration).Max();
        }

        void OnDestroy()
        {
            if (disposable != null)
                disposable.Dispose();
        }

        public override void Play()
        {
            // Disposing the previous schedule makes a replay restart the wait, so two callbacks
            // are never pending at once.
            if (disposable != null)
                disposable.Dispose();

            for (int i = 0; i < effects.Count; i++)
            {
                effects[i].Play();
            }
            disposable = Scheduler.MainThread.Schedule(Scheduler.Now.AddSeconds(Duration), _ =>
            {
                if (onComplete != null)
                    onComplete();
                // Clearing the callback before RemoveObject ensures it runs at most once per Play;
                // Stop skips this path, so a stopped effect neither calls back nor returns to its
                // pool.
                onComplete = null;
                RemoveObject();
            });
        }

        public override void Stop()
        {
            for (var i = 0; i < effects.Count; i++)
            {
                effects[i].Stop();
            }
            if (disposable != null)
                disposable.Dispose();
        }
    }
}
