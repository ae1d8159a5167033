/*
 * Component that raises OnStartEffect when played and OnFinishEffect when stopped, and reports
 * whether it is playing. Subclasses add their own visuals in Play and call Stop when they are
 * done.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    public class EffectBase : MonoBehaviour
    {
        public delegate void EffectAction();

        public event EffectAction OnStartEffect;
        public event EffectAction OnFinishEffect;

        bool isPlaying = false;
        public bool IsPlaying
        {
            get { return isPlaying; }
        }

        public bool IsCanFinishLevel
        {
            get { return isCanFinishLevel; }
        }
        bool isCanFinishLevel = true;

        public virtual void Play()
        {
            if (OnStartEffect != null)
                OnStartEffect();
            // The flag is set after the start event, so handlers run from OnStartEffect still see
            // IsPlaying as false.
            isPlaying = true;
        }

        public virtual void Stop()
        {
            if (OnFinishEffect != null)
                OnFinishEffect();
            isPlaying = false;
        }
    }
}
