/*
 * Displays the selected profile's coin count in a 2D Toolkit text, a Unity UI text, or both. It
 * can also show the share of shop purchases bought, as a percentage and as a horizontally scaled
 * bar. The purchase total is read from the database each time the object is enabled. The display
 * refreshes on enable and, when updateble is set, on every coinsCountChanged event while enabled.
 */
using UnityEngine;
using ValviLix.UnityDatabase;
using ValviLix.UnityDatabase.Records;
using GnomesGarden.Utils;
using UnityEngine.UI;
using TimeManagerEngine;
using UDB = ValviLix.UnityDatabase.UDB;

namespace GnomesGarden.GUI
{
    public sealed class CoinsView : MonoBehaviour
    {
        [SerializeField]
        private tk2dTextMesh coinsText;
        [SerializeField]
        private Text coinsCanvasText;
        [SerializeField]
        private bool updateble;

        [SerializeField]
        private Text progressText;
        [SerializeField]
        private RectTransform progress;
        [SerializeField]
        private bool updateProgress;
        private int amountPurchases;
        private int boughtPurchases;
        private float widthProgress;

        private void OnEnable()
        {
            var purchases = UDB.RuntimeInstance.GetTable<PurchaseRecord>();
            amountPurchases = purchases.Records.Count();

            if (this.updateble)
            {
                // Removing the handler before adding it keeps exactly one subscription when the
                // object is enabled repeatedly.
                GameLogicManager.Instance.coinsCountChanged -= this.OnCoinsCountChanged;
                GameLogicManager.Instance.coinsCountChanged += this.OnCoinsCountChanged;
            }

            this.OnCoinsCountChanged();
        }

        private void OnDisable()
        {
            if (this.updateble && wqLocalSingletonBehaviour<GameLogicManager>.Inited)
            {
                GameLogicManager.Instance.coinsCountChanged -= this.OnCoinsCountChanged;
            }
        }

        private void OnCoinsCountChanged()
        {
            if (this.coinsText != null)
            {
                this.coinsText.text = PlayerProfile.Instance.data.ids[PlayerProfile.Instance.data.selectedId].coins.ToString();
            }
            if (this.coinsCanvasText != null)
            {
                this.coinsCanvasText.text = PlayerProfile.Instance.data.ids[PlayerProfile.Instance.data.selectedId].coins.ToString();
            }
            if (updateProgress)
            {
                UpdateProgress();
            }
        }

        private void UpdateProgress()
        {
            // The bar is skipped unless both its text and its transform are assigned.
            if (!progressText || !progress)
                return;

            boughtPurchases = PlayerProfile.Instance.data.ids[PlayerProfile.Instance.data.selectedId].purchases.Count;

            // Example: 1 of 3 purchases gives 33.33, which rounds to 33, so the text reads 33% and
            // the bar's x scale is 0.33. With an empty purchase table the float division gives NaN
            // or infinity instead of throwing.
            float pers = Mathf.Round(100f * boughtPurchases / (float)amountPurchases);
            progressText.text = pers + "%";

            float scaleX = pers / 100;

            progress.localScale = new Vector3(scaleX, 1, 1);
        }
    }
}
