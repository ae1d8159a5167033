/*
 * Runs a one-time tutorial over this object's children in order. Awake hides every child. If
 * tutorials are on but the meta-scene tutorial is not yet done, it shows the first child and turns
 * off raycasts on the listed buttons. NextStep moves from one child to the next. Past the last
 * child, it restores the buttons and the purchase icon and marks the tutorial done.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TimeManagerEngine
{
    public class TutorialMetaScene : MonoBehaviour
    {
        [SerializeField]
        private Image purchaseIcon;
        
        [SerializeField]
        private List<Image> buttons;
        
        private List<GameObject> tutorials;
        private int curTutorialIndex;
        private Sprite image;

        private void Awake()
        {
            tutorials = new List<GameObject>();
            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(false);
                tutorials.Add(child.gameObject);
            }

            // Starts at -1 so the first increment in StartShowTutorial lands on child 0.
            curTutorialIndex = -1;
            
            if (Player.I.TutorialEnabled && !Player.I.TutorialMetaSceneEnabled)
            {
                StartShowTutorial();
            }
        }

        private void StartShowTutorial()
        {
            if (tutorials.Count == 0)
            {
                return;
            }

            curTutorialIndex++;
            tutorials[curTutorialIndex].SetActive(true);
            buttons.ForEach(a => a.raycastTarget = false);
        }

        public void ChooseAlternativeIcon(Sprite icon)
        {
            // The original sprite is saved here and put back when the steps run out.
            image = purchaseIcon.sprite;
            purchaseIcon.sprite = icon;
            NextStep();
        }

        public void NextStep()
        {
            curTutorialIndex++;
            if (tutorials.Count > curTutorialIndex)
            {
                tutorials[curTutorialIndex - 1].SetActive(false);
                tutorials[curTutorialIndex].SetActive(true);
            }
            else
            {
                tutorials[curTutorialIndex - 1].SetActive(false);
                buttons.ForEach(a => a.raycastTarget = true);
                purchaseIcon.sprite = image;
                Player.I.TutorialMetaSceneEnabled = true;
            }
        }
    }
}
