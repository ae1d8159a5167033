/*
 * Drives a set of PurchaseView widgets as one group in which at most one is Active. Awake makes
 * sure the selected profile has a purchases dictionary, caches every PurchaseRecord, subscribes to
 * each widget's events and disables them all. Start then binds each widget to the record with its
 * PurchaseId. The store button shows the widgets as Inactive, the back button hides them, and
 * OnDestroy removes the same three handlers.
 */
namespace GnomesGarden.Purchases {
    using System.Collections.Generic;
    using System.Linq;

    using ValviLix.UnityDatabase;

    using GnomesGarden.Purchases;

    using TimeManagerEngine;

    using UnityEngine;

    public sealed class PurchasesView : MonoBehaviour {

        [SerializeField] private List<PurchaseView> purchases;

        private PurchaseRecord[] purchaseRecords;

        private void Awake() {
            // A missing dictionary is created empty and saved at once.
            if(PlayerProfile.Instance.data.ids[PlayerProfile.Instance.data.selectedId].purchases == null) {
                PlayerProfile.Instance.data.ids[PlayerProfile.Instance.data.selectedId].purchases = new Dictionary<string, int>();
                PlayerProfile.Instance.Save();
            }
            this.purchaseRecords = UDB.RuntimeInstance.GetTable<PurchaseRecord>().Records.ToArray();
            this.purchases.ForEach(p => {
                p.gameObject.SetActive(true);
                p.Activated += this.OnActiveateButtonClicked;
                p.Closed += this.OnCloseButonClicked;
                p.Updated += this.OnUpdateButonClicked;
            });
            this.purchases.ForEach(p => p.ToState(PurchaseViewStates.Disabled));

            wqGlobalSingletonBehaviour<AudioManager>.I.PlayMusic(AudioClipId.music_meta_scene);
        }

        private void Start() {
            this.purchases.ForEach(p => {
                // A widget whose PurchaseId has no matching record is shown with null.
                p.Show(this.purchaseRecords.FirstOrDefault(r => r.PurchaseId == p.PurchaseId));
                p.ToState(PurchaseViewStates.Disabled);
            });
        }

        private void OnDestroy() {
            this.purchases.ForEach(p => {
                p.Activated -= this.OnActiveateButtonClicked;
                p.Closed -= this.OnCloseButonClicked;
                p.Updated -= this.OnUpdateButonClicked;
            });
        }

        /// <summary>
        /// Records are rebound before each show, and every widget becomes selectable.
        /// </summary>
        public void OnStoreButtonClicked() {
            wqGlobalSingletonBehaviour<AudioManager>.I.PlaySound(AudioClipId.sound_btn_click, 0f, 1f);
            this.purchases.ForEach(p => {
                p.Show(this.purchaseRecords.FirstOrDefault(r => r.PurchaseId == p.PurchaseId));
                p.ToState(PurchaseViewStates.Inactive);
            });
        }

        public void OnBackButtonClicked() {
            wqGlobalSingletonBehaviour<AudioManager>.I.PlaySound(AudioClipId.sound_btn_click, 0f, 1f);

            this.purchases.ForEach(p => {
                p.ToState(PurchaseViewStates.Inactive);
                p.Hide();
            });
        }

        private void OnActiveateButtonClicked(PurchaseView purchaseView) {
            // Disabling every widget and then activating the sender leaves exactly one Active. An
            // update click does the same.
            this.purchases.ForEach(p => p.ToState(PurchaseViewStates.Disabled));
            purchaseView.ToState(PurchaseViewStates.Active);
        }

        private void OnUpdateButonClicked(PurchaseView purchaseView) {
            this.purchases.ForEach(p => p.ToState(PurchaseViewStates.Disabled));
            purchaseView.ToState(PurchaseViewStates.Active);
        }

        private void OnCloseButonClicked(PurchaseView purchaseView) {
            // Closing returns every widget, the sender included, to Inactive.
            this.purchases.ForEach(p => p.ToState(PurchaseViewStates.Inactive));
        }
    }
}
