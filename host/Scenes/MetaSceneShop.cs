// The MetaScene's coin shop: the shop (PurchasesView) with one item view (PurchaseView) per record of the purchases
// table, the coins counter with the share of items bought, the game logic manager that spends the coins, and the
// shop's tutorial.
using System.Collections.Generic;
using System.Linq;
using GnomesGarden.GUI;
using GnomesGarden.Purchases;
using TimeManagerEngine;
using UnityEngine;
using UnityEngine.UI;
using static Host.Inspector;

namespace Host
{
    public static partial class Scenes
    {
        static void MetaSceneShop(Transform root)
        {
            Add<GameLogicManager>("GameLogicManager");
            Add<TaskManager>("TaskManager");
            var coins = Add<CoinsView>("CoinsView", root);
            coins.Set("coinsText", Text("Coins", coins.transform)).Set("updateble", true).Set("updateProgress", true)
                .Set("progressText", Add<Text>("Progress", coins.transform))
                .Set("progress", New("ProgressBar", coins.transform).AddComponent<RectTransform>());

            var shop = Add<PurchasesView>("Shop", root);
            var items = new[] { "Fountain", "Bench", "Statue" }.Select(id => PurchaseItem(id, shop.transform)).ToList();
            shop.Set("purchases", items);
            UiButton("Store", root, shop.OnStoreButtonClicked);
            UiButton("Back", shop.transform, shop.OnBackButtonClicked);

            var tutorial = Add<TutorialMetaScene>("ShopTutorial", root);
            UiButton("Ok", TutorialText("Shop", tutorial.transform, "metamap_tutorial_shop"), tutorial.NextStep);
            var variant = new Sprite { name = "Fountain_02" };
            UiButton("Variant", TutorialText("Variant", tutorial.transform, "metamap_tutorial_variant"), () => tutorial.ChooseAlternativeIcon(variant));
            UiButton("Ok", TutorialText("Buy", tutorial.transform, "metamap_tutorial_buy"), tutorial.NextStep);
            var icon = Add<Image>("Icon", tutorial.transform.Find("Variant"));
            icon.sprite = new Sprite { name = "Fountain_01" };
            tutorial.Set("purchaseIcon", icon).Set("buttons", items.Select(i => i.transform.Find("Activate").GetComponent<Image>()).ToList());
        }

        static Transform TutorialText(string name, Transform parent, string key)
        {
            var step = New(name, parent).transform;
            LocalizedText("Text", step, key);
            return step;
        }

        /// A UI button with its image and the listener the Inspector gives its onClick.
        static Button UiButton(string name, Transform parent, UnityEngine.Events.UnityAction onClick)
        {
            var button = Add<Button>(name, parent);
            button.gameObject.AddComponent<Image>();
            if (onClick != null) button.onClick.AddListener(onClick);
            return button;
        }

        /// An item of the shop: its icon (not yet bought) and the bought item's icon, the info texts, the Activate, Update
        /// and Close buttons, the variants with their frame (red or green) and Buy, and the confirm panel.
        static PurchaseView PurchaseItem(string id, Transform parent)
        {
            var view = Add<PurchaseView>(id, parent);
            var t = view.transform;
            var icon = Add<Image>("Icon", t);
            icon.sprite = new Sprite { name = id.ToLower() + "_place" };
            var info = New("Info", t);
            var frame = Add<Image>("Variants", t);
            var variants = Enumerable.Range(1, 3).Select(k => UiButton(id + "_0" + k, frame.transform, null)).ToArray();
            foreach (var v in variants) v.image.sprite = new Sprite { name = v.name };
            var message = New("MessagePanel", t);
            message.SetActive(false);
            var item = Add<Image>("Item", t);
            item.gameObject.SetActive(false);
            var buy = UiButton("Buy", t, null);
            buy.gameObject.SetActive(false);
            return view.Set("purchaseId", id).Set("icon", icon.gameObject).Set("iconItem", item.gameObject)
                .Set("alternativeIcon", frame.gameObject).Set("alternativeIcons", variants).Set("closeAlternativeIcons", UiButton("CloseVariants", frame.transform, null))
                .Set("objectsToHde", t.gameObject).Set("purchaseInfo", info)
                .Set("cost", Add<Text>("Cost", info.transform)).Set("level", Add<Text>("Level", info.transform))
                .Set("purchaseName", Add<Text>("Name", info.transform)).Set("description", Add<Text>("Description", info.transform))
                .Set("activateButton", UiButton("Activate", t, null)).Set("closeButton", UiButton("Close", t, null))
                .Set("updateButton", UiButton("Update", t, null)).Set("buyButton", buy)
                .Set("closeSprite", new Sprite { name = "metascene_btn_closed" }).Set("closePressedSprite", new Sprite { name = "metascene_btn_closed_pressed" })
                .Set("messagePanel", message).Set("agreeBuyButton", UiButton("Agree", message.transform, null))
                .Set("cancelBuyButton", UiButton("Cancel", message.transform, null));
        }
    }
}
