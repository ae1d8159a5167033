/*
 * Steps through a series of comic panels, then routes the player to the next scene. Each panel is
 * an Animator driven by the IsOpened bool. ChangeComics closes the current panel, advances the
 * index and opens the next one, firing m_OnComicsFinished once the index passes the last panel.
 * ChangeScene stores the destination in Player.I.NextScene and loads the Loader scene.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace TimeManagerEngine
{
    public class ComicsController : MonoBehaviour
    {
        private const string kIsOpenedBoolName = "IsOpened";

        [SerializeField]
        private Animator[] m_ComicsObjects;
        [SerializeField]
        private UnityEvent m_OnComicsFinished;

        private int m_CurrentComics;

        private void Awake()
        {
            if (SceneManager.GetActiveScene().name.Contains("Comics")) {
                AudioManager.I.PlayMusic (AudioClipId.music_comics);
            }
        }

        /// <summary>
        /// Disables the tk2dUIManager while a panel is open, and ClosePanel enables it again, so
        /// opens and closes should come in pairs. The manager is touched only when an instance
        /// already exists.
        /// </summary>
        public void OpenPanel(Animator targetAnimator)
        {
            if (!targetAnimator.gameObject.activeInHierarchy)
            {
                targetAnimator.gameObject.SetActive(true);
            }

            targetAnimator.SetBool(kIsOpenedBoolName, true);

            if (tk2dUIManager.Instance__NoCreate)
            {
                tk2dUIManager.Instance.enabled = false;
            }

        }

        public void ClosePanel(Animator targetAnimator)
        {
            targetAnimator.SetBool(kIsOpenedBoolName, false);

            if (tk2dUIManager.Instance__NoCreate)
            {
                tk2dUIManager.Instance.enabled = true;
            }
        }

        /// <summary>
        /// With three panels and the index at 2, panel 2 closes, the index becomes 3 and the
        /// finished event fires. Any later call fires the event again without closing anything.
        /// </summary>
        public void ChangeComics()
        {
            if (m_CurrentComics > m_ComicsObjects.Length - 1)
            {
                m_OnComicsFinished.Invoke();
                return;
            }

            ClosePanel(m_ComicsObjects[m_CurrentComics]);
            m_CurrentComics++;

            if (m_CurrentComics > m_ComicsObjects.Length - 1)
            {
                m_OnComicsFinished.Invoke();
                return;
            }

            if (m_CurrentComics < m_ComicsObjects.Length)
            {
                OpenPanel(m_ComicsObjects[m_CurrentComics]);
            }

        }

        public void OnButtonClick()
        {
            AudioManager.I.PlaySound(AudioClipId.sound_btn_click, 0.0f, 1.0f);
        }

        public void ChangeScene()
        {
            // At level 51 or above with comicsShowed[9] still 0, the player goes to Comics10 once.
            // Otherwise, if the first comic is marked shown, the player goes to the map (the extra
            // map when leaving Comics10); if not, to GameTemplate.
            if (Player.I.CurrentLevel >= 51 && Player.I.comicsShowed[9] == 0)
            {
                Player.I.NextScene = "Comics10";
                Player.I.comicsShowed[9] = 1;
            }
            else
            if (Player.I.comicsShowed[0] == 1)
            {
                Player.I.NextScene = (SceneManager.GetActiveScene().name == "Comics10") ? "MetaMapExtra" : "MetaMap";
            }
            else
            {
                Player.I.NextScene = "GameTemplate";
            }

            /* Идет переход с какой-либо сцены на экран загрузки. 
            Из-за GS2 элементов на loading screen может не срабатывать прерывание при нажатии кнопок */
            if (tk2dUIManager.Instance__NoCreate)
            {
                tk2dUIManager.Instance.enabled = true;
            }

            SceneManager.LoadScene("Loader");
        }

    }
}
