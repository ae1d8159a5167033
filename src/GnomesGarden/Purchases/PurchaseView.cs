/*
 * UI card for one purchasable item. Show binds it to a PurchaseRecord and to the selected
 * profile's coins and purchases. ToState switches it between a collapsed inactive layout, an
 * expanded active layout that lists alternative items, and a disabled layout. The profile's
 * purchases dictionary maps a purchase id to the index of the chosen alternative, and that index
 * picks the sprite shown in iconItem. Picking an alternative either changes an owned purchase's
 * choice at no cost or, when affordable, reveals a buy button that opens a confirmation panel.
 * Button clicks reach the owner through the events.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TimeManagerEngine;
using System.Collections.Generic;

namespace GnomesGarden.Purchases {
    public sealed class PurchaseView : MonoBehaviour {
        [SerializeField]
        private string purchaseId;
        public string PurchaseId {
            get {
                return this.purchaseId;
            }
        }
        [SerializeField]
        private GameObject icon;
        [SerializeField]
        private GameObject iconItem;
        [SerializeField]
        private GameObject alternativeIcon;
        /// <summary>
        /// The choosable variants; a button's position in this array is the index stored in the
        /// profile's purchases and used to pick iconItem's sprite.
        /// </summary>
        [SerializeField]
        private Button[] alternativeIcons;
        [SerializeField]
        private Button closeAlternativeIcons;
        /// <summary>
        /// Optional; Show and Hide toggle it only when it is assigned.
        /// </summary>
        [SerializeField]
        private GameObject objectsToHde;
        [SerializeField]
        private Text cost;
        [SerializeField]
        private Text level;
        [SerializeField]
        private Text purchaseName;
        [SerializeField]
        private Text description;
        [SerializeField]
        private Button activateButton;
        [SerializeField]
        private Button closeButton;
        [SerializeField]
        private Button updateButton;
        [SerializeField]
        private GameObject purchaseInfo;
        [SerializeField]
        private Button buyButton;
        [SerializeField]
        private Sprite closeSprite;
        [SerializeField]
        private Sprite closePressedSprite;
        [SerializeField]
        private GameObject messagePanel;
        [SerializeField]
        private Button agreeBuyButton;
        [SerializeField]
        private Button cancelBuyButton;

        /// <summary>
        /// Set by Show. ToActiveState and ToInactiveState dereference it, so Show must run before
        /// ToState moves the card to Active or Inactive.
        /// </summary>
        private PurchaseRecord purchase = null;
        /// <summary>
        /// Maps each view state to its layout method; built on the first ToState call.
        /// </summary>
        private Dictionary<PurchaseViewStates, Action> stateHandles;
        private Sprite sprite = null;
        /// <summary>
        /// Tint for alternativeIcon, set in Awake: red when the item is unaffordable or locked by
        /// Priority, green otherwise.
        /// </summary>
        private Color32 redColor;
        private Color32 greenColor;

        /// <summary>
        /// Each event starts with an empty handler, so raising it with no subscribers does not
        /// throw a NullReferenceException.
        /// </summary>
        public event Action<PurchaseView> Activated = (a) => { };
        public event Action<PurchaseView> ActivatedHover = (a) => { };
        public event Action<PurchaseView> ClosedHover = (a) => { };
        public event Action<PurchaseView> Closed = (a) => { };
        public event Action<PurchaseView> Updated = (a) => { };

        void Awake() {
            activateButton.onClick.AddListener(OnActiveateButtonClicked);
            closeButton.onClick.AddListener(OnCloseButonClicked);
            closeAlternativeIcons.onClick.AddListener(OnCloseButonClicked);
            updateButton.onClick.AddListener(OnUpdateButonClicked);

            redColor = new Color32(246, 22, 22, 255);
            greenColor = new Color32(88, 255, 36, 255);

            for (int i = 0; i < alternativeIcons.Length; i++)
            {
                // Copying i into k gives each closure its own index; capturing i directly would
                // make every button report the loop's final value, alternativeIcons.Length.
                int k = i;
                alternativeIcons[i].onClick.AddListener(() => OnBuyButtonClicked(k));
            }
        }

        /// <summary>
        /// Clears the listeners on the action, confirmation and buy buttons.
        /// </summary>
        void OnDestroy() {
            activateButton.onClick.RemoveAllListeners();
            closeButton.onClick.RemoveAllListeners();
            closeAlternativeIcons.onClick.RemoveAllListeners();
            updateButton.onClick.RemoveAllListeners();
            buyButton.onClick.RemoveAllListeners();
            cancelBuyButton.onClick.RemoveAllListeners();
            agreeBuyButton.onClick.RemoveAllListeners();
        }

        /// <summary>
        /// Fills the card's texts and colours for the given record and, when the selected profile
        /// already owns it, shows the stored alternative's sprite in iconItem. Button visibility is
        /// left to ToState.
        /// </summary>
        public void Show(PurchaseRecord purchase) {
            this.purchase = purchase;
            bool canBuy = false;

            if (this.objectsToHde != null) {
                objectsToHde.SetActive(true);
            }

            this.cost.text = TimeManagerEngine.LocalizationManager.GetLocalizedString("metamap_cost") + ": " + purchase.Cost.ToString();

            // Coins of the selected profile, compared with Cost to decide affordability.
            int crystals = PlayerProfile.Instance.data.ids[PlayerProfile.Instance.data.selectedId].coins;
            Dictionary<string, int> purchaseIds;
            purchaseIds = PlayerProfile.Instance.data.ids[PlayerProfile.Instance.data.selectedId].purchases;

            // Priority 0 means no prerequisite. Otherwise the item unlocks only when some stored
            // purchase value equals Priority, and those values are chosen alternative indices.
            // Example: purchases a to 0 and b to 2 unlock Priority 2 but not Priority 1.
            if (purchase.Priority != 0)
            {
                foreach (var item in purchaseIds.Values)
                {
                    if (purchase.Priority == item)
                    {
                        canBuy = true;
                    }
                }
            }
            else
            {
                canBuy = true;
            }

            // An unaffordable or locked item gives the activate button the closed sprites for its
            // normal, pressed and highlighted looks and turns the alternative marker red.
            if (purchase.Cost > crystals || !canBuy)
            {
                this.activateButton.gameObject.GetComponent<Image>().sprite = closeSprite;
                SpriteState state = new SpriteState();
                state.pressedSprite = closePressedSprite;
                state.highlightedSprite = closePressedSprite;
                this.activateButton.gameObject.GetComponent<Button>().spriteState = state;
                this.alternativeIcon.GetComponent<Image>().color = redColor;
            }
            else
            {
                this.alternativeIcon.GetComponent<Image>().color = greenColor;
            }
            this.description.text = purchase.Description;
            this.purchaseName.text = purchase.PurchaseId;
            this.level.text = purchase.PurchaseLevel.ToString();

            // For an owned item the stored index selects iconItem's sprite, so it must lie within
            // alternativeIcons.
            if (purchaseIds.Keys.Any(p => p == purchase.PurchaseId))
            {
                int itemIndex = purchaseIds[purchase.PurchaseId];
                // Net effect of these steps: icon ends inactive with its first child also
                // inactive, so the child stays hidden when icon is shown again.
                if (!icon.activeSelf)
                {
                    icon.gameObject.SetActive(true);
                }
                if (icon.transform.childCount > 0)
                {
                    icon.transform.GetChild(0).gameObject.SetActive(false);
                }
                icon.SetActive(false);
                iconItem.SetActive(true);
                iconItem.GetComponent<Image>().sprite = alternativeIcons[itemIndex].image.sprite;
            }      
        }

        /// <summary>
        /// Dispatches to the layout method for targetState; a state missing from the map throws
        /// KeyNotFoundException.
        /// </summary>
        public void ToState(PurchaseViewStates targetState) {
            if (this.stateHandles == null) {
                this.stateHandles = new Dictionary<PurchaseViewStates, Action>() {
                    { PurchaseViewStates.Active, this.ToActiveState },
                    { PurchaseViewStates.Inactive, this.ToInactiveState },
                    { PurchaseViewStates.Disabled, this.ToDisableState }
                };
            }
            this.stateHandles[targetState]();
        }

        /// <summary>
        /// Only hides objectsToHde when it is assigned; buttons and icons keep their current state.
        /// </summary>
        public void Hide() {
            if (this.objectsToHde != null) {
                objectsToHde.SetActive(false);
            }
        }

        /// <summary>
        /// Plays the click sound and lets listeners react through Activated. A card with a single
        /// alternative then shows that item straight away.
        /// </summary>
        void OnActiveateButtonClicked() {
            wqGlobalSingletonBehaviour<AudioManager>.I.PlaySound(AudioClipId.sound_btn_click);
            Activated(this);
            CheckAlternativeIcons();
        }

        void OnUpdateButonClicked() {
            wqGlobalSingletonBehaviour<AudioManager>.I.PlaySound(AudioClipId.sound_btn_click);
            Updated(this);
        }

        void OnCloseButonClicked() {
            wqGlobalSingletonBehaviour<AudioManager>.I.PlaySound(AudioClipId.sound_btn_click);
            Closed(this);
        }

        /// <summary>
        /// Opens the confirmation panel for itemIndex. Listeners are cleared first so repeated
        /// openings do not stack; stacked listeners would run OnBuyChooseItem once per earlier
        /// opening on a single agree click.
        /// </summary>
        void ShowPanel(int itemIndex)
        {
            wqGlobalSingletonBehaviour<AudioManager>.I.PlaySound(AudioClipId.sound_btn_click);
            messagePanel.gameObject.SetActive(true);
            agreeBuyButton.onClick.RemoveAllListeners();
            cancelBuyButton.onClick.RemoveAllListeners();

            agreeBuyButton.onClick.AddListener(() => OnBuyChooseItem(itemIndex));
            cancelBuyButton.onClick.AddListener(ClosePanel);
            
        }

        void ClosePanel()
        {
            wqGlobalSingletonBehaviour<AudioManager>.I.PlaySound(AudioClipId.sound_btn_click);
            messagePanel.gameObject.SetActive(false);
        }

        /// <summary>
        /// Expanded layout: info and close button visible, activate and update hidden, and all
        /// alternatives offered. Icon or iconItem is shown depending on whether the profile owns
        /// the item.
        /// </summary>
        void ToActiveState() {
            Dictionary<string, int> purchaseIds;
            purchaseIds = PlayerProfile.Instance.data.ids[PlayerProfile.Instance.data.selectedId].purchases;

            // A non-null sprite replaces icon's image before the layout is applied.
            if (sprite)
            {
                icon.GetComponent<Image>().sprite = this.sprite;
            }

            bool isPurchased = purchaseIds.Keys.Any(k => k == purchase.PurchaseId);

            this.purchaseInfo.gameObject.SetActive(true);
            this.icon.gameObject.SetActive(!isPurchased);
            this.iconItem.gameObject.SetActive(isPurchased);
            this.activateButton.gameObject.SetActive(false);
            this.updateButton.gameObject.SetActive(false);
            this.closeButton.gameObject.SetActive(true);
            alternativeIcons.ToList().ForEach(a => a.gameObject.SetActive(true));
            alternativeIcon.gameObject.SetActive(true);
        }

        /// <summary>
        /// Collapsed layout: activate is shown only when Player.RealLevel has reached PurchaseLevel
        /// and the item is not owned, and update only when it is owned. Example: RealLevel 5 with
        /// PurchaseLevel 6 hides activate even if the item is affordable.
        /// </summary>
        void ToInactiveState() {
            Dictionary<string, int> purchaseIds;
            purchaseIds = PlayerProfile.Instance.data.ids[PlayerProfile.Instance.data.selectedId].purchases;

            this.purchaseInfo.SetActive(false);

            buyButton.gameObject.SetActive(false);

            bool isActive = Player.Instance.RealLevel >= this.purchase.PurchaseLevel
                && !purchaseIds.Keys.Any((k) => k == purchase.PurchaseId);

            this.activateButton.gameObject.SetActive(isActive);

            // Gives the activate button the closed look when Cost exceeds the coins, even if the
            // button was just hidden.
            UpdatePurchase(activateButton);

            this.updateButton.gameObject.SetActive(purchaseIds.Keys.Any((k) => k == purchase.PurchaseId));
            bool isPurchased = purchaseIds.Keys.Any(k => k == purchase.PurchaseId);

            this.icon.gameObject.SetActive(!isPurchased);
            this.iconItem.gameObject.SetActive(isPurchased);
            this.closeButton.gameObject.SetActive(false);
            alternativeIcons.ToList().ForEach(a => a.gameObject.SetActive(false));
            alternativeIcon.gameObject.SetActive(false);
        }

        /// <summary>
        /// Hides the info, the activate, update and close buttons and all alternatives; icon and
        /// iconItem keep their current visibility.
        /// </summary>
        void ToDisableState() {
            this.purchaseInfo.SetActive(false);
            this.activateButton.gameObject.SetActive(false);
            this.updateButton.gameObject.SetActive(false);
            this.closeButton.gameObject.SetActive(false);
            alternativeIcons.ToList().ForEach(a => a.gameObject.SetActive(false));
            alternativeIcon.gameObject.SetActive(false);
        }

        /// <summary>
        /// With at most one alternative, its sprite goes to iconItem at once without a choice. The
        /// code reads alternativeIcons[0], so an empty array throws IndexOutOfRangeException.
        /// </summary>
        void CheckAlternativeIcons()
        {
            if (alternativeIcons.Length <= 1)
            {
                icon.SetActive(false);
                iconItem.SetActive(true);
                iconItem.GetComponent<Image>().sprite = alternativeIcons[0].image.sprite;
            }
        }

        /// <summary>
        /// Applies the closed sprites when Cost exceeds the selected profile's coins and changes
        /// nothing otherwise.
        /// </summary>
        void UpdatePurchase (Button activateButton)
        {
            int crystals = PlayerProfile.Instance.data.ids[PlayerProfile.Instance.data.selectedId].coins;        

            if (this.purchase.Cost > crystals)
            {
                activateButton.gameObject.GetComponent<Image>().sprite = closeSprite;
                SpriteState state = new SpriteState();
                state.pressedSprite = closePressedSprite;
                state.highlightedSprite = closePressedSprite;
                activateButton.gameObject.GetComponent<Button>().spriteState = state;
            }
        }

        /// <summary>
        /// Confirmed purchase. Stores itemIndex under the purchase id, adding or overwriting the
        /// entry, and deducts Cost through GameLogicManager; the buy button that led here appeared
        /// only when the coins covered Cost. It then shows the chosen sprite, closes the panel and
        /// buy button, and reapplies the active layout for the new owned state.
        /// </summary>
        void OnBuyChooseItem (int itemIndex)
        {
            wqGlobalSingletonBehaviour<AudioManager>.I.PlaySound(AudioClipId.sound_tutorial_appear);
            PlayerProfile.Instance.data.ids[PlayerProfile.Instance.data.selectedId].purchases[purchase.PurchaseId] = itemIndex;
            wqLocalSingletonBehaviour<GameLogicManager>.Instance.DecreaseCoins(this.purchase.Cost);
            if (!icon.activeSelf)
            {
                icon.gameObject.SetActive(true);
            }
            if (icon.transform.childCount > 0)
            {
                icon.transform.GetChild(0).gameObject.SetActive(false);
            }
            icon.SetActive(false);
            iconItem.SetActive(true);
            iconItem.GetComponent<Image>().sprite = alternativeIcons[itemIndex].image.sprite;
            messagePanel.SetActive(false);
            buyButton.gameObject.SetActive(false);
            ToActiveState();
        }

        void OnBuyButtonClicked(int itemIndex)
        {
            // Alternative buttons are wired in Awake, so a click can arrive before Show has bound
            // a record.
            if (purchase == null)
            {
                return;
            }
            int crystals = PlayerProfile.Instance.data.ids[PlayerProfile.Instance.data.selectedId].coins;
            Dictionary<string, int> purchaseIds = PlayerProfile.Instance.data.ids[PlayerProfile.Instance.data.selectedId].purchases;     

            // For an owned item, choosing another alternative only rewrites the stored index, with
            // no cost or confirmation.
            if (purchaseIds.Keys.Any(p => p == purchase.PurchaseId))
            {
                PlayerProfile.Instance.data.ids[PlayerProfile.Instance.data.selectedId].purchases[purchase.PurchaseId] = itemIndex;
                if (!icon.activeSelf)
                {
                    icon.gameObject.SetActive(true);
                }
                if (icon.transform.childCount > 0)
                {
                    icon.transform.GetChild(0).gameObject.SetActive(false);
                }
                icon.SetActive(false);
                iconItem.SetActive(true);
                iconItem.GetComponent<Image>().sprite = alternativeIcons[itemIndex].image.sprite;
            }
            else
            {
                // For an item not yet owned, the chosen alternative is previewed first.
                icon.SetActive(false);
                iconItem.SetActive(true);
                iconItem.GetComponent<Image>().sprite = alternativeIcons[itemIndex].image.sprite;

                // The buy button, which opens the confirmation panel for this index, is offered
                // only when the coins cover Cost. Example: Cost 30 with 25 coins shows the preview
                // but no buy button.
                if (purchase.Cost <= crystals)
                {
                    buyButton.gameObject.SetActive(true);
                    buyButton.onClick.AddListener(() => ShowPanel(itemIndex));
                }
            }        
        }
    }
}
