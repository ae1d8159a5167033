/*
 * Base for pooled effects: subclasses supply Duration, Play and Stop. Play(Action) stores a
 * completion callback and then plays. RemoveObject drops that callback and, when a pool is set,
 * puts the instance back into it.
 */
using System;
using UnityEngine;
using Common.Pool;

namespace TimeManagerEngine
{
    public abstract class Effect : MonoBehaviour,IItemPool<Effect>
    {
        protected Action onComplete;

        public abstract float Duration { get; }

        public abstract void Play();

        public abstract void Stop();

        public virtual void Play(Action onComplete)
        {
            this.onComplete = onComplete;
            Play();
        }

        public IPool<Effect> ExpandablePool { get; set; }

        public void Init() { }

        public void RemoveObject()
        {
            onComplete = null;
            
            if (ExpandablePool != null)
            {
                ExpandablePool.PutBack(this);
            }
        }
    }
}
