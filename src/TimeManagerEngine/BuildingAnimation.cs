/*
 * Plays a building's animation as an ordered list of cycle parts and loops over them repeatCount
 * times, or without end when it is -1. It switches object lists on at start and off at stop. Each
 * completed loop, or an animation event with empty data, enables the next
 * objectsToEnableAfterRepeat entry. The parts are plain serializable objects: this component's
 * Update drives them, each part starts after its delay through Schedule, and a part reports
 * finished once none of its animations is still playing.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

namespace TimeManagerEngine
{
    public class BuildingAnimation : MonoBehaviour {
        /// <summary>
        /// Switched on by Play and off again by StopImmediately.
        /// </summary>
        public List<UnityEngine.Object> objectsToEnable;

        public List<UnityEngine.Object> objectsToDisable;

        /// <summary>
        /// Indexed by playedCount, enabled one per loop. StopImmediately enables all of them,
        /// however many loops ran.
        /// </summary>
        public List<UnityEngine.Object> objectsToEnableAfterRepeat;

        public List<BuildingAnimationCyclePart> cycleParts;

        /// <summary>
        /// playedCount is incremented before the comparison, so 0 behaves like -1: the first loop
        /// ends with 1 == 0 false and the animation keeps looping.
        /// </summary>
        public int repeatCount;

        public float delayBeforeStop = 0f;

        public event Action<BuildingAnimation> event_finished;

        /// <summary>
        /// Only parts that are marked playing get an Update call.
        /// </summary>
        void Update () {
            cycleParts
                .Where(a => a.isPlaying)
                .Do(a => a.Update());
        }

        private int playedCount;

        [ContextMenu("Play")]
        public void Play() {
            ToggleObjects(objectsToEnable, true);
            ToggleObjects(objectsToDisable, false);

            this.playedCount = 0;
            this.cycleParts.ForEach(a => {
                a.event_finished += CyclePartFinished;
                a.event_animEvent += EnableProduction;
            });
            if (cycleParts.Count > 0)
                cycleParts[0].Play();
        }

        /// <summary>
        /// The actual stop is deferred by delayBeforeStop through Schedule.
        /// </summary>
        public void Stop() {
            Schedule.Action(StopImmediately, delayBeforeStop);
        }

        /// <summary>
        /// event_finished is raised after the parts are stopped and unsubscribed. The object lists
        /// are then set to their end state: the play-time objects off and every after-repeat object
        /// on.
        /// </summary>
        public void StopImmediately() {
            cycleParts.ForEach(a => {
                a.Stop();
                a.event_finished -= CyclePartFinished;
                a.event_animEvent -= EnableProduction;
            });

            if (event_finished != null) event_finished(this);

            ToggleObjects(objectsToEnable, false);
            ToggleObjects(objectsToEnableAfterRepeat, true);
        }

        /// <summary>
        /// Example with 3 parts and repeatCount 2: parts 0 and 1 each start the next part. When
        /// part 2 ends, entry 0 is enabled, playedCount becomes 1, and id is reset to -1 so part 0
        /// plays again. The next time part 2 ends, entry 1 is enabled, playedCount reaches 2 and
        /// Stop is called.
        /// </summary>
        void CyclePartFinished(BuildingAnimationCyclePart part) {
            var id = cycleParts.IndexOf(part);
            if (id == cycleParts.Count - 1) {
                if (playedCount < objectsToEnableAfterRepeat.Count) ToggleObject(objectsToEnableAfterRepeat[playedCount], true);
                playedCount++;

                if (repeatCount != -1 && playedCount == repeatCount) {
                    Stop();
                    return;
                } else {
                    id = -1;
                }
            }

            cycleParts[id + 1].Play();
        }

        /// <summary>
        /// Raised by animation events with empty eventInfo. It enables the current loop's entry
        /// before the loop has ended.
        /// </summary>
        public void EnableProduction(BuildingAnimationCyclePart part) {
            if (playedCount < objectsToEnableAfterRepeat.Count) {
                ToggleObject(objectsToEnableAfterRepeat[playedCount], true);
            }
        }

        void ToggleObjects(List<UnityEngine.Object> objects, bool isEnabled) {
            objects.ForEach(a => ToggleObject(a, isEnabled));
        }

        /// <summary>
        /// Null is ignored. GameObjects are activated or deactivated, particle systems are played
        /// or stopped, and anything else is treated as a Behaviour and has its enabled flag set.
        /// </summary>
        public static void ToggleObject(UnityEngine.Object obj, bool isEnabled) {
            if (obj == null) return ;
            if (obj is GameObject) {
                (obj as GameObject).SetActive(isEnabled);
            } else if (obj is ParticleSystem) {
                if (isEnabled) (obj as ParticleSystem).Play();
                else (obj as ParticleSystem).Stop();
            } else
                (obj as Behaviour).enabled = isEnabled;
        }
    }

    [Serializable]
    public class BuildingAnimationCyclePart {
        public float delay;

        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying is set as soon as Play is called, but isStarted is set only when the delayed
        /// PlayImmediately runs. Until then, Update cannot report the part as finished.
        /// </summary>
        bool isStarted, isClipFinished, isAnimsFinished;

        public List<tk2dSpriteAnimator> anims;

        public List<UnityEngine.Object> objectsToEnable;

        /// <summary>
        /// Matched by name against a frame's eventInfo in HandleAnimationEvent.
        /// </summary>
        public List<ObjectEnabledByTrigger> objectsToEnableByTriggers;

        [Serializable]
        public class ObjectEnabledByTrigger {
            public string name;
            public int info_int;
            public UnityEngine.Object obj;
        }


        //for compatibility
        public List<Animation> legacyAnims;
        /// <summary>
        /// Paired by index with legacyAnims.
        /// </summary>
        public List<AnimationClip> legacyAnims_clips;

        public event Action<BuildingAnimationCyclePart> event_finished; 
        public event Action<BuildingAnimationCyclePart> event_animEvent;

        public void Play() {
            this.isPlaying = true;

            Schedule.Action(PlayImmediately, delay);
        }

        /// <summary>
        /// Turns off this part's objects and returns it to the idle, unsubscribed state.
        /// </summary>
        public void Stop() {
            objectsToEnable.ForEach(a => BuildingAnimation.ToggleObject(a, false));

            Reset();
        }

        /// <summary>
        /// Each clip's wrap mode is forced to Once, so the animator stops playing and Update can
        /// detect the end of the part.
        /// </summary>
        void PlayImmediately() {
            isStarted = true;

            anims.ForEach(a => {
                a.AnimationCompleted += HandleAnimationFinished;
                a.AnimationEventTriggered += HandleAnimationEvent;

                a.Play();
                a.CurrentClip.wrapMode = tk2dSpriteAnimationClip.WrapMode.Once;
            });

            for (int i = 0; i < legacyAnims.Count; i++) {
                var anim = legacyAnims[i];
                // The default clip plays when no paired clip exists or the Animation does not
                // contain it.
                var clip = legacyAnims_clips.Count > i ? legacyAnims_clips[i] : null;

                if (clip != null && anim.GetClip(clip.name) != null)
                    anim.Play(clip.name);
                else anim.Play();
            }

            objectsToEnable.ForEach(a => BuildingAnimation.ToggleObject(a, true));
        }

        void HandleAnimationFinished(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
        }

        /// <summary>
        /// Empty eventInfo raises event_animEvent, which the owner uses for EnableProduction.
        /// Otherwise the trigger with that name is looked up, and a particle system is restarted
        /// with Stop then Play. Other trigger objects are ignored.
        /// </summary>
        void HandleAnimationEvent(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int curFrame) {
            var data = clip.frames[curFrame].eventInfo;

            if (string.IsNullOrEmpty(data)) {
                if (event_animEvent != null) event_animEvent(this);
            } else {
                //CUSTOM PARTICLE TRIGGER
                var obj = objectsToEnableByTriggers.FirstOrDefault(a => a.name == data);

                if (obj != null) {
                    if (obj.obj is ParticleSystem) {
                        var ps = obj.obj as ParticleSystem;
                        ps.Stop();
                        ps.Play();
                    }
                }
            }
        }

        /// <summary>
        /// Stop runs before the event. When a single-part animation loops, the owner's handler
        /// calls Play on this same part, and that call must come after the reset or it would be
        /// undone.
        /// </summary>
        void Finish() {
            Stop();
            if (event_finished != null) event_finished(this);
        }

        /// <summary>
        /// The part finishes once no tk2d animator and no legacy Animation is playing. If both
        /// lists are empty, it finishes on the first update after it starts.
        /// </summary>
        public void Update() {
            if (!isPlaying || !isStarted) return;

            if (!anims.Any(a => a.Playing)) {
                if (!legacyAnims.Any(a => a.isPlaying)) {
                    Finish();
                }
            }
        }

        /// <summary>
        /// Unsubscribes only from tk2d events. The part's objects are turned off by Stop, not here.
        /// </summary>
        public void Reset() {
            isPlaying = false; isStarted = false;

            anims.ForEach(a => {
                a.AnimationCompleted -= HandleAnimationFinished;
                a.AnimationEventTriggered -= HandleAnimationEvent;
            });
        }
    }
}
