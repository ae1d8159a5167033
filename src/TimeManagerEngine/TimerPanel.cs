/*
 * Runs the level's countdown display in Standart mode. Three time thresholds from TaskManager each
 * take away one star. IE_UpdateTimer advances levelTime every 0.2 seconds; it warns shortly before
 * each threshold, hides a star as each threshold passes, and drains the progress bar in three
 * segments. The coroutine stops once all three stars are gone. RevertTime winds the clock back,
 * resets every flag and star, and restarts the coroutine. In other modes the bar is hidden and no
 * timer runs.
 */
using System;
using System.Collections;
using UnityEngine;
using UniRx;

namespace TimeManagerEngine {
    public class TimerPanel : wqLocalSingletonBehaviour<TimerPanel> {
        public tk2dTextMesh levelNumber;
        public tk2dUIProgressBar timeProgress;
        public GameObject timeProgressFiller;
        public ParticleSystem hideEffect;
        public GameObject[] stars;
        public Animation[] starsAnims;
        public GameObject timeProgressBar;

        /// <summary>
        /// Bar levels reached at the first, second and third thresholds; the bar starts at 1.
        /// </summary>
        float[] progressValue = new float[] { 0.5f, 0.2f, 0f };
        bool[] isNeedHidding = new bool[] { true, true, true };
        bool[] isNeedAnimating = new bool[] { true, true, true };
        bool[] isNeedAlert = new bool[] { true, true, true };
        Vector3 hideEffectPos = Vector3.zero;

        float levelTime;
        float offLevelTimeToAnim = 5f;
        float alertDelaySeconds = 5f;

        int currIndex = 0;

        private IDisposable disposable;

        public bool PauseTimer = false;

        void Start() {
            Player.Instance.currStarsAmount = 3;
            int realLevel = Player.Instance.RealLevel;

            levelNumber.text = string.Format(LocalizationManager.GetLocalizedString("game_txt_level"), realLevel);
            timeProgress.progreesBarType = ProgreesBarType.Vertical;

            // A level number of zero or less is shown with the secret-level header as the number
            // plus 10.
            if (realLevel <= 0) {
                levelNumber.text = string.Format(LocalizationManager.GetLocalizedString("goal_txt_header_secret"), realLevel + 10);
            }
            else {
                levelNumber.text = string.Format(LocalizationManager.GetLocalizedString("game_txt_level"), realLevel);
            }
            levelNumber.Commit();

            // The subscription is kept so that StopTimer, OnDestroy or RevertTime can end the
            // coroutine.
            if (Player.Instance.CurrentMode == Mode.Standart) {
                disposable = Observable.FromCoroutine(IE_UpdateTimer).Subscribe();
            }
            else {
                timeProgressBar.gameObject.SetActive(false);
            }
        }

        public override void OnDestroy() {
            StopTimer();
            base.OnDestroy();
        }

        public void StopTimer() {
            if (disposable != null)
                disposable.Dispose();
        }

        IEnumerator IE_UpdateTimer() {
            // currIndex counts the stars lost so far. Reaching 3 ends the loop and the timer.
            while (currIndex < 3) {
                yield return new WaitForSeconds(0.2f);

                // Each tick adds 0.2 seconds scaled by the game time scale. Nothing is added while
                // the FreezeTime boost is working or PauseTimer is set.
                float initTime = 0.2f * AppTimer.Instance.gameTimeScale;
                if (BoostsManager.I.boosts[BoostsManager.BoostType.FreezeTime] != null && BoostsManager.I.boosts[BoostsManager.BoostType.FreezeTime].isWorking) {
                    initTime = 0f;
                }
                if (PauseTimer)
                    initTime = 0f;

                levelTime += initTime;

                // A star's animation starts once its threshold is less than 5 seconds away. The
                // else-if chain starts at most one animation per tick, nearest threshold first.
                if (isNeedAnimating[0] && offLevelTimeToAnim > TaskManager.Instance.endCodtitionAmount03 - levelTime) {
                    starsAnims[0].Play();
                    isNeedAnimating[0] = false;
                }
                else if (isNeedAnimating[1] && offLevelTimeToAnim > TaskManager.Instance.endCodtitionAmount02 - levelTime) {
                    starsAnims[1].Play();
                    isNeedAnimating[1] = false;
                }
                else if (isNeedAnimating[2] && offLevelTimeToAnim > TaskManager.Instance.endCodtitionAmount01 - levelTime) {
                    starsAnims[2].Play();
                    isNeedAnimating[2] = false;
                }

                // Unlike the animations, the three alerts are independent checks, so several can
                // fire in the same tick. Each alert plays at most once until RevertTime.
                if (isNeedAlert[0] && levelTime + alertDelaySeconds >= TaskManager.I.endCodtitionAmount03) {
                    isNeedAlert[0] = false;
                    if (Player.Instance.CurrentMode == Mode.Standart)
                        AudioManager.Instance.PlaySound(AudioClipId.sound_clocking);
                }

                if (isNeedAlert[1] && levelTime + alertDelaySeconds >= TaskManager.I.endCodtitionAmount02) {
                    isNeedAlert[1] = false;
                    if (Player.Instance.CurrentMode == Mode.Standart)
                        AudioManager.Instance.PlaySound(AudioClipId.sound_clocking);
                }

                if (isNeedAlert[2] && levelTime + alertDelaySeconds >= TaskManager.I.endCodtitionAmount01) {
                    isNeedAlert[2] = false;
                    if (Player.Instance.CurrentMode == Mode.Standart)
                        AudioManager.Instance.PlaySound(AudioClipId.sound_clocking);
                }

                // At most one star is lost per tick. If time jumps past several thresholds at
                // once, the later stars go on the following ticks.
                if (isNeedHidding[0] && levelTime >= TaskManager.Instance.endCodtitionAmount03) {
                    Player.Instance.currStarsAmount = 2;
                    
                    isNeedHidding[0] = false;
                    StartCoroutine(IE_HideStar(0));

                    currIndex = 1;
                }
                else if (isNeedHidding[1] && levelTime >= TaskManager.Instance.endCodtitionAmount02) {
                    Player.Instance.currStarsAmount = 1;
                    
                    isNeedHidding[1] = false;
                    StartCoroutine(IE_HideStar(1));
                    
                    currIndex = 2;
                }
                else if (isNeedHidding[2] && levelTime >= TaskManager.Instance.endCodtitionAmount01) {
                    Player.Instance.currStarsAmount = 0;
                    
                    isNeedHidding[2] = false;
                    StartCoroutine(IE_HideStar(2));
                    
                    currIndex = 3;
                }

                // Each segment maps linearly between its bar levels. For thresholds of 60, 90 and
                // 120 seconds, time 30 gives 1 - 0.5 × 30/60 = 0.75, and time 75 gives 0.5 - 0.3 ×
                // 15/30 = 0.35.
                if (currIndex == 0) {
                    timeProgress.Value = 1f - (1f - progressValue[0]) * (levelTime / TaskManager.Instance.endCodtitionAmount03);
                }
                else if (currIndex == 1) {
                    timeProgress.Value = progressValue[0] - (progressValue[0] - progressValue[1]) * (levelTime - TaskManager.Instance.endCodtitionAmount03) / (TaskManager.Instance.endCodtitionAmount02 - TaskManager.Instance.endCodtitionAmount03);
                }
                else if (currIndex == 2) {
                    timeProgress.Value = progressValue[1] - (progressValue[1] - progressValue[2]) * (levelTime - TaskManager.Instance.endCodtitionAmount02) / (TaskManager.Instance.endCodtitionAmount01 - TaskManager.Instance.endCodtitionAmount02);
                }
                else if (currIndex == 3) {
                    timeProgress.Value = 0f;
                }
            }
        }

        /// <summary>
        /// The timer is clamped so it never goes below zero. All state then returns to three stars,
        /// including stars already hidden, so the thresholds are checked again from the start
        /// against the reduced time.
        /// </summary>
        public void RevertTime(float revTime) {
            levelTime -= revTime;

            if (levelTime < 0f)
                levelTime = 0f;

            progressValue = new float[] { 0.5f, 0.2f, 0f };
            isNeedHidding = new bool[] { true, true, true };
            isNeedAnimating = new bool[] { true, true, true };
            isNeedAlert = new bool[] { true, true, true };
            hideEffectPos = Vector3.zero;
            offLevelTimeToAnim = 5f;
            currIndex = 0;
            alertDelaySeconds = 5f;
            Player.Instance.currStarsAmount = 3;
            foreach (GameObject star in stars)
                star.SetActive(true);
            timeProgressFiller.SetActive(true);
            timeProgress.gameObject.SetActive(true);

            if (disposable != null)
                disposable.Dispose();
            disposable = Observable.FromCoroutine(IE_UpdateTimer).Subscribe();
        }

        IEnumerator IE_HideStar(int index) {
            stars[index].SetActive(false);

            hideEffectPos = stars[index].transform.localPosition;
            hideEffectPos.z = hideEffect.transform.localPosition.z;
            hideEffect.transform.localPosition = hideEffectPos;

            hideEffect.gameObject.SetActive(true);
            hideEffect.Play();

            // The filler is hidden at once when the last star goes. The bar object itself is
            // hidden only after the effect finishes.
            if (index == 2) {
                timeProgressFiller.SetActive(false);
            }

            // The method waits for the particle effect to end, then waits 0.2 seconds more before
            // deactivating it.
            while (hideEffect.isPlaying)
                yield return 0;
            yield return new WaitForSeconds(0.2f);

            hideEffect.gameObject.SetActive(false);

            if (index == 2)
                timeProgress.gameObject.SetActive(false);
        }
    }
}
