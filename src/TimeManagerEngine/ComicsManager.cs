/*
 * Drives a comic-strip scene: it fades in from black and lets the player step through side-by-side
 * panels by sliding their holder. After the last panel it fades to black and loads the Loader
 * scene, with the next scene chosen from the player's progress. Start measures the panel spacing
 * into offPos. OnButton_Next either starts IE_Scroll or, at the last index, starts FadeOut.
 * isAnimate keeps clicks from overlapping a slide.
 */
using elrorel;
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

namespace TimeManagerEngine
{ 
	public class ComicsManager : wqLocalSingletonBehaviour<TimeManagerEngine.ComicsManager>
    {
        #region Fields

        [SerializeField]
        private wqWindowManager windowManager;

        [SerializeField]
        private Animation bottomPanelAnim;

        [SerializeField]
        private tk2dSprite shadowScene;

        [SerializeField]
        private GameObject panelsHolder;

        [SerializeField]
        private GameObject[] panels;

        [SerializeField]
        private tk2dTextMesh lastTextMesh;

        private Vector3 currPos = Vector3.zero;

        private Vector3 nextPos = Vector3.zero;

        private Vector3 offPos = Vector3.zero;

        private int currIndex;

        private bool isAnimate;

		#endregion Fields

		#region Methods
		void Start()
		{
            if (panels.Length > 1)
            {
                // Step between panels: panels at x 0 and 1600 give offPos.x -1600, so each slide
                // moves the holder one panel left. With fewer than two panels it stays zero.
                offPos.x = panels[0].transform.localPosition.x - panels[1].transform.localPosition.x;
            }

            wqGlobalSingletonBehaviour<AudioManager>.I.PlayMusic(AudioClipId.music_comics);

            StartCoroutine(FadeIn());
        }

        public void OnButton_Next()
        {
            if (isAnimate)
            {
                return;
            }

            // currIndex counts slides done, so with three panels the third click ends the comic;
            // with a single panel the first click does.
            if (currIndex >= panels.Length - 1)
            {
                windowManager.HideAll(true);
                StartCoroutine(FadeOut(0));
                return;
            }

            StartCoroutine(IE_Scroll());
        }

        private IEnumerator IE_Scroll()
        {
            isAnimate = true;

            currIndex++;
            currPos = panelsHolder.transform.localPosition;
            nextPos = currPos + offPos;

            // Moves left at 1600 units per second of GUI time. Mathf.Max clamps the position to
            // nextPos.x, so the exact-equality test is met on the last frame instead of
            // overshooting.
            while (currPos.x != nextPos.x)
            {
                currPos.x -= 1600f * wqGlobalSingletonBehaviour<AppTimer>.I.guiDTime;
                currPos.x = Mathf.Max(currPos.x, nextPos.x);
                panelsHolder.transform.localPosition = currPos;
                yield return 0;
            }

            isAnimate = false;
        }

        private IEnumerator FadeIn()
        {
            // Starts fully opaque and drops alpha by 1.5 per second of Time.deltaTime, about two
            // thirds of a second in total.
            Color col = new Color(0, 0, 0, 1);
            shadowScene.color = col;
            shadowScene.gameObject.SetActive(true);

            bottomPanelAnim.Play("bottom_panel_show");

            while (col.a > 0)
            {
                shadowScene.color = col;
                col.a = Mathf.Max(0, col.a - 1.5f * Time.deltaTime);
                yield return 0;
            }

            shadowScene.gameObject.SetActive(false);

            // With no selected player id, the new-player window opens once the fade ends.
            if (string.IsNullOrEmpty(Player.Instance.SelectedId))
            {
                windowManager.ShowWnd("NewPlayerPanel", true, false, true);
            }
        }

        private IEnumerator FadeOut(int mode = 0)
        {
            Color col = new Color(0, 0, 0, 0);
            shadowScene.gameObject.SetActive(true);

            bottomPanelAnim.Play("bottom_panel_hide");

            while (col.a < 1f)
            {
                shadowScene.color = col;
                // Alpha rises at 2 per second, so the fade to black takes about half a second
                // before the scene switch.
                col.a = Mathf.Min(1, col.a + 2f * Time.deltaTime);
                yield return 0;
            }

            // The map comes next when only level 1 is available or RealLevel is 40 or 0; otherwise
            // the game scene follows. The Comics10 scene leads to MetaMapExtra instead of MetaMap.
            if (Player.I.MaxAvailableLevel == 1)
            {
                Player.I.NextScene = (SceneManager.GetActiveScene().name == "Comics10") ? "MetaMapExtra" : "MetaMap";
            }
            else
            {
                if (Player.I.RealLevel == 40)
                {
                    Player.I.NextScene = (SceneManager.GetActiveScene().name == "Comics10") ? "MetaMapExtra" : "MetaMap";
                }
                else
                {
                    if (Player.I.RealLevel == 0)
                    {
                        Player.I.NextScene = (SceneManager.GetActiveScene().name == "Comics10") ? "MetaMapExtra" : "MetaMap";
                    }
                    else
                    {
                        Player.I.NextScene = "GameTemplate";
                    }
                }
            }
            // The chosen name is left in Player.NextScene, and the Loader scene is loaded through
            // the legacy Application.LoadLevel call.
            Application.LoadLevel("Loader");
        }
        #endregion Methods
    }
}
