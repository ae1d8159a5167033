/*
 * Gives a map object a pulsing glow overlay. Start finds the scene's ObjectsHighlighter and looks
 * in its HighlightingAtlas for a sprite with the same name as this object's current sprite. On a
 * match it registers the component and turns highlightElement into a transparent child overlay.
 * Highlight runs a coroutine that fades the overlay in and out three times, and
 * ShouldBeHighlighted asks GameLogicManager whether the object has a doable action right now.
 */
using System.Collections;
using UnityEngine;

namespace TimeManagerEngine
{
    public class HighlightingObject : MonoBehaviour
    {
        #region Serialized fields
        /// <summary>
        /// Overlay object that Start puts under this object and gives the matching atlas sprite; it
        /// must carry a tk2dSprite.
        /// </summary>
        [SerializeField] private GameObject highlightElement;
        #endregion
        #region Private fields
        private tk2dSprite highlightSprite;
        /// <summary>
        /// Seconds for each fade-in and each fade-out, so one pulse takes about 1.2 s and three
        /// pulses about 3.6 s.
        /// </summary>
        private const float HIGHLIGHT_DURATION = 0.6f;
        private const int HIGHLIGHT_TIMES = 3;
        private const float HIGHLIGHT_INTERVAL_BETWEEN_TIMES = 0f;
        /// <summary>
        /// Set for the whole coroutine run, so repeated Highlight calls during a pulse are ignored.
        /// </summary>
        private bool highlightingNow;
        private BaseObject currentBaseObj;
        private Collider objectCollider;
        private ObjectsHighlighter objHighlihter;
        private tk2dSprite curSprite;
        #endregion
        #region Monobehaviour callbacks
        private void Awake()
        {
            currentBaseObj = GetComponent<BaseMapObject>();
            objectCollider = GetComponent<Collider>();
        }

        private void Start()
        {
            curSprite = GetComponent<tk2dSprite>();
            // The component removes itself from objects whose renderer is disabled at start.
            if (!GetComponent<Renderer>().enabled)
            {
                Destroy(this);
                return;
            }
            objHighlihter = FindObjectOfType<ObjectsHighlighter>();
            if (objHighlihter == null)
            {
                return;
            }
            // -1 is the not-found value checked below; with no sprite of the same name, the object
            // is neither registered nor given an overlay.
            int spriteId = objHighlihter.HighlightingAtlas.GetSpriteIdByName
                (curSprite.CurrentSprite.name, -1);
            if (spriteId == -1)
            {
                return;
            }
            objHighlihter.RegisterHighlightingObject(this);
            highlightElement.gameObject.SetActive(true);
            Transform highlightTransform = highlightElement.transform;
            // Zero local position and identity rotation make the overlay sit exactly on the object
            // and move with it.
            highlightTransform.parent = transform;
            highlightTransform.localPosition = Vector3.zero;
            highlightTransform.localRotation = Quaternion.identity;
            highlightSprite = highlightTransform.gameObject.GetComponent<tk2dSprite>();
            highlightSprite.spriteId = spriteId;
            Color spriteColor = highlightSprite.color;
            spriteColor.a = 0f;
            highlightSprite.color = spriteColor;
            highlightingNow = false;
            // Tent sprites pulse as soon as they start, and Highlight returns early for them, so
            // this is their only pulse.
            if(curSprite.CurrentSprite.name == "tent_1" || curSprite.CurrentSprite.name == "tent_2" 
            || curSprite.CurrentSprite.name == "tent_3")
            {
                StartCoroutine(HighlightCoroutine());
            }
        }

        // A pulse that deactivation stops ends here, so Highlight works again after reactivation.
        private void OnDisable()
        {
            highlightingNow = false;
        }
        #endregion
        #region Public methods
        public void Highlight()
        {
            if (highlightingNow)
            {
                return;
            }
            if (curSprite.CurrentSprite.name == "tent_1" || curSprite.CurrentSprite.name == "tent_2" 
            || curSprite.CurrentSprite.name == "tent_3")
            {
                return;
            }
            // StartCoroutine cannot run on an inactive GameObject.
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            StartCoroutine(HighlightCoroutine());
        }
        #endregion
        #region Private methods
        private IEnumerator HighlightCoroutine()
        {
            highlightingNow = true;
            Color highlightSpriteColor = highlightSprite.color;
            highlightSprite.SortingOrder = 1;
            for (int i = 0; i < HIGHLIGHT_TIMES; i++)
            {
                float timePast = 0f;
                while (timePast < HIGHLIGHT_DURATION)
                {
                    // Alpha rises linearly with time; for example, 0.3 s into a 0.6 s fade gives
                    // 0.5.
                    highlightSpriteColor.a = timePast / HIGHLIGHT_DURATION;
                    highlightSprite.color = highlightSpriteColor;
                    timePast += Time.deltaTime;
                    yield return null;
                }
                timePast = 0f;
                while (timePast < HIGHLIGHT_DURATION)
                {
                    highlightSpriteColor.a = 1f - timePast / HIGHLIGHT_DURATION;
                    highlightSprite.color = highlightSpriteColor;
                    timePast += Time.deltaTime;
                    yield return null;
                }
                // Both fade loops end just short of their target, so alpha is forced to 0 to hide
                // the overlay fully between and after pulses.
                highlightSpriteColor.a = 0f;
                highlightSprite.color = highlightSpriteColor;
                yield return new WaitForSeconds(HIGHLIGHT_INTERVAL_BETWEEN_TIMES);
            }
            highlightingNow = false;
        }

        /// <summary>
        /// Returns true only when the collider is enabled, GameLogicManager reports an action other
        /// than none for this object, a path exists for it and it can be done; each check runs only
        /// if the previous one passed.
        /// </summary>
        public bool ShouldBeHighlighted()
        {
            if (!objectCollider.enabled)
            {
                return false;
            }
            ActionType curAct = GameLogicManager.I.GetAvailableAction(currentBaseObj, true);
            if (curAct == ActionType.Act_None)
            {
                return false;
            }
            if (!GameLogicManager.I.PathExists(curAct, currentBaseObj))
            {
                return false;
            }
            return GameLogicManager.I.CheckIfActionCanBeDone(curAct, currentBaseObj);
        }
        #endregion
    }
}
