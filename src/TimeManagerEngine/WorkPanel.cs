/*
 * Shows a countdown label for a given number of seconds and hides itself when the time runs out.
 * Show starts a per-frame subscription that counts the captured time down and redraws the label.
 * When one second or less remains, a one-shot call is scheduled to deactivate the object. Both
 * subscriptions are disposed on disable and on destroy.
 */
using UnityEngine;
using UniRx;
using System;

namespace TimeManagerEngine
{
    public class WorkPanel : MonoBehaviour
    {
        [SerializeField] tk2dTextMesh timerLabel;
        private IDisposable delayedCall;

        private IDisposable updater;
        private float progressTime;

        private void OnDisable()
        {
            if (delayedCall != null)
            {
                delayedCall.Dispose();
            }

            if (updater != null)
            {
                updater.Dispose();
            }
        }

        /// <summary>
        /// progressTime is set by the Show subscription each frame. Once it goes negative, the
        /// panel hides itself as a fallback to the scheduled call.
        /// </summary>
        private void Update()
        {
            if (progressTime < 0.0f)
            {
                Hide();
            }
        }

        private void OnDestroy()
        {
            if (delayedCall != null)
            {
                delayedCall.Dispose();
            }

            if (updater != null)
            {
                updater.Dispose();
            }
        }

        public void Show(float time)
        {
            progressTime = time;
            gameObject.SetActive(true);

            if (updater != null)
            {
                updater.Dispose();
            }

            // The lambda captures the time parameter and lowers it by Time.deltaTime after each
            // redraw. Any earlier updater is disposed first, so only one countdown runs at once.
            updater = Observable.EveryGameObjectUpdate()
                .Subscribe(_ =>
                {
                    progressTime = time;
                    UpdateTimer(time);
                    time -= Time.deltaTime;
                });
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void UpdateTimer(TimeSpan t)
        {
            // One second is added before display so the label rounds partial seconds up. For
            // example, 0:04.3 shows as 00:05.
            TimeSpan shown = t + TimeSpan.FromSeconds(1);
            timerLabel.text = string.Format("{0:D2}:{1:D2}", shown.Minutes, shown.Seconds);

            if (t.Minutes == 0 && t.Seconds <= 1)
            {
                if (delayedCall == null)
                {
                    delayedCall = Scheduler.Schedule(Scheduler.MainThreadIgnoreTimeScale, t, _ =>
                    {
                        gameObject.SetActive(false);
                    });
                }
            }
        }

        public void UpdateTimer(float time)
        {
            // The label uses whole minutes and seconds. For example, 125.7 seconds shows as 02:05.
            timerLabel.text = string.Format("{0:D2}:{1:D2}", (int)time / 60, (int)time % 60);

            if (time <= 1)
            {
                if (delayedCall == null)
                {
                    delayedCall = Scheduler.Schedule(Scheduler.MainThreadIgnoreTimeScale, Scheduler.MainThreadIgnoreTimeScale.Now.AddSeconds(time), _ =>
                    {
                        gameObject.SetActive(false);
                    });
                }
            }
        }
    }
}
