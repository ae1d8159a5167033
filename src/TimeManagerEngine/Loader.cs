/*
 * Shows a progress bar while Player.NextScene loads in the background, and activates the new scene
 * only once the bar is full.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TimeManagerEngine
{
    public class Loader : MonoBehaviour
    {
        public Renderer progresRender;
        public tk2dUIProgressBar progress;
        #region Monobehaviour callbacks

        IEnumerator Start()
        {
            System.GC.Collect();
            progresRender.enabled = false;
            AsyncOperation async = SceneManager.LoadSceneAsync(Player.I.NextScene);
            // With activation held back, Unity stops progress at 0.9 and keeps isDone false until
            // activation is allowed.
            async.allowSceneActivation = false;
            float multiplier = 0.1f;

            if (Player.I.NextScene.Equals("GameTemplate"))
            {
                wqLocalSingletonBehaviour<BackTextureManager>.I.StartCreatingTexture();

                // Each 0.01 bar step waits multiplier × 0.01 s, so GameTemplate takes about 0.045
                // s per step and about 4 s to reach 0.9; other scenes take at least a frame per
                // step.
                multiplier = 4.5f;
            }

            while (progress.Value < 0.9f)
            {
                yield return new WaitForSeconds(multiplier * 0.01f);
                progresRender.enabled = true;
                progress.Value += 0.01f;
            }

            while (!async.isDone)
            {
                // Progress 0.9 means loading has finished; the bar is filled and shown for 0.2 s
                // before the scene activates.
                if (async.progress >= 0.9f)
                {
                    progress.Value = 1f;
                    yield return new WaitForSeconds(0.2f);
                    async.allowSceneActivation = true;
                }
                else
                {
                    yield return null;
                }
            }
        }
        #endregion
    }
}
