// The MainMenu scene: the menu manager with its window manager, the bottom panel's buttons, the welcome label and the
// profile windows (new profile, profiles list, confirm, message).
using System.Collections.Generic;
using System.Linq;
using elrorel;
using GnomesGarden.GUI;
using TimeManagerEngine;
using UnityEngine;
using static Host.Inspector;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Order matters here: the four profile windows go in first, then MainMenuSettings adds the
        /// settings, credits and achievements windows, and only then does Stack give each its
        /// depth. Tips also runs after MainMenuExtras, because the Music, ConceptArt and Guide
        /// buttons it looks up on the extra window only exist once that call has built them.
        /// </summary>
        static void MainMenu()
        {
            Add<Camera>("Camera").gameObject.AddComponent<tk2dCamera>();
            var menu = Add<MainMenuManager>("MainMenu");
            var windows = menu.gameObject.AddComponent<wqWindowManager>();
            menu.windowManager = windows;
            // The single-window manager drives the same wqWindowManager the menu holds, so both
            // see one list of windows.
            menu.gameObject.AddComponent<wqSingleWindowManager>().wndManager = windows;
            Transform root = menu.transform;

            var shadow = Add<tk2dSprite>("Shadow", root);
            shadow.gameObject.SetActive(false);
            var bottom = Add<Animation>("BottomPanel", root);
            bottom.AddClip(new AnimationClip(), "bottom_panel_show");
            bottom.AddClip(new AnimationClip(), "bottom_panel_hide");
            // Both the show and hide clips of the bottom panel get a length of half a second.
            bottom.clips.ForEach(c => c.length = 0.5f);
            Transform buttons = bottom.transform;
            // Each of these buttons becomes a direct child of the bottom panel, and Tips later
            // walks those children to attach hovers.
            Button("Play", buttons, menu, "MoveToMap");
            var profiles = Button("Profiles", buttons, menu, "OpenPlayerPanel");
            Button("Settings", buttons, menu, "OpenSettingsPanel");
            var trophy = Button("Trophy", buttons, menu, "OpenAchievementsPanel");
            var exit = Button("Exit", buttons, menu, "OnButtonQuit_Click");

            var welcome = Add<WelcomeLabel>("WelcomeLabel", root);
            welcome.label = Text("Label", welcome.transform);
            var gameName = LocalizedText("GameName", root, "title_txt_game_name");

            var extra = Add<ExtraWindow>("ExtraWindow", root).Set("hideOnAwake", true);
            Cover(extra.gameObject, -10f);
            // The Extras button sits in the bottom panel but opens the extra window;
            // MainMenuExtras finds it again by the path "BottomPanel/Extras".
            var extraButton = Button("Extras", buttons, extra, "Show");

            menu.Set("bottomPanelAnim", bottom).Set("shadowScene", shadow).Set("exitButton", exit.gameObject)
                .Set("trophyButton", trophy.gameObject).Set("welcomeLabel", welcome.gameObject).Set("profilesButton", profiles.gameObject)
                .Set("gameNameText", gameName.gameObject).Set("extraButton", extraButton.gameObject).Set("extraWindow", extra);

            // The order of this list sets the depth Stack gives each window: NewPlayerPanel first,
            // MessagePanel fourth.
            windows.windows.Add(NewPlayerPanel(root));
            windows.windows.Add(PlayersPanel(root));
            windows.windows.Add(ConfirmPanel(root));
            windows.windows.Add(MessagePanel(root));
            // Adds the settings window, its credits tab and the achievements window, so by the
            // time Stack runs the list holds seven windows.
            MainMenuSettings(menu, windows);
            MainMenuExtras(menu, extra);
            Stack(windows);
            // Keys are "title_hnt_" plus the lower-cased button name; for example, the Play button
            // shows "title_hnt_play" and the extra window's ConceptArt button shows
            // "title_hnt_conceptart".
            Tips(root, "title_hnt_", buttons.Cast<Transform>().Concat(new[] { "Music", "ConceptArt", "Guide" }.Select(n => extra.transform.Find(n))));
            // The bottom panel's and the profile, confirm and message windows' buttons click as the settings buttons do.
            foreach (string panel in new[] { "BottomPanel", "NewPlayerPanel", "PlayersPanel", "ConfirmPanel", "MessagePanel" })
                foreach (tk2dUIItem item in root.Find(panel).GetComponentsInChildren<tk2dUIItem>(true)) item.gameObject.AddComponent<ButtonSound>();

            // Made at the scene root with no parent, so it sits outside the menu's hierarchy.
            var copyright = Add<CopyrightText>("Copyright");
            copyright.copyrightText = Text("CopyrightText", copyright.transform);

            // The partner logo of IXVOTRA builds, in a corner: its item and collider on the root, the textured quad below.
            var partner = Add<tk2dUIItem>("MPCButton");
            // Places the logo toward the upper-left corner.
            partner.transform.localPosition = new Vector3(-440f, 320f, 0f);
            var logo = partner.gameObject.AddComponent<MPCbutton>();
            logo.buttonCollider = partner.gameObject.AddComponent<BoxCollider>();
            logo.buttonTransform = New("Logo", partner.transform).transform;
            logo.buttonMaterial = logo.buttonTransform.gameObject.AddComponent<MeshRenderer>().material;
        }

        /// Puts the manager's windows in front of the scene, each in front of those before it in the list.
        static void Stack(wqWindowManager windows)
        {
            // Depths step by 10 from -20: the first window gets -20, the fourth -50 and the
            // seventh -80, all beyond the -10 that the extra window and the extras use.
            for (int i = 0; i < windows.windows.Count; i++) Cover(windows.windows[i].gameObject, -20f - 10f * i);
        }

        /// <summary>
        /// Names the object after the window type and leaves it inactive, so the window manager
        /// decides when it shows.
        /// </summary>
        static T Window<T>(Transform parent) where T : wqWindowCustomClip
        {
            var wnd = Add<T>(typeof(T).Name, parent);
            wnd.gameObject.SetActive(false);
            return wnd;
        }

        /// A hidden tip panel that each button's ButtonHover shows, with the localized text of key prefix + the button's name,
        /// while the pointer is over the button.
        static void Tips(Transform parent, string keyPrefix, IEnumerable<Transform> buttons)
        {
            // One panel and one text are shared by every button given here; each ButtonHover fills
            // the text with its own key.
            var panel = New("TipPanel", parent);
            var text = Text("Text", panel.transform);
            panel.SetActive(false);
            foreach (Transform button in buttons)
                button.gameObject.AddComponent<ButtonHover>().Set("messagePanel", panel).Set("info", text).Set("localization", keyPrefix + button.name.ToLower());
        }

        /// <summary>
        /// Only the Cancel button is stored, as a sprite button; Ok just sends its message.
        /// </summary>
        static wqWindowCustomClip NewPlayerPanel(Transform parent)
        {
            var wnd = Window<NewPlayerPanel>(parent);
            var cancel = Button("Cancel", wnd.transform, wnd, "OnButtonCancel_Clicked").gameObject.AddComponent<tk2dSpriteButton>();
            Button("Ok", wnd.transform, wnd, "OnButtonOk_Clicked");
            return wnd.Set("cancelButton", cancel).Set("nameInput", Add<tk2dUITextInput>("NameInput", wnd.transform));
        }

        static wqWindowCustomClip PlayersPanel(Transform parent)
        {
            var wnd = Window<PlayersPanel>(parent);
            wnd.playersElements = new List<tk2dTextMesh>();
            wnd.elementsBorders = new List<GameObject>();
            // Six slots, Player1 to Player6; the text mesh sits on the button itself and the
            // border is a child, so index i - 1 in both lists belongs to slot i.
            for (int i = 1; i <= 6; i++)
            {
                var element = Button("Player" + i, wnd.transform, wnd, "OnPlayerElement_Clicked");
                wnd.playersElements.Add(element.gameObject.AddComponent<tk2dTextMesh>());
                wnd.elementsBorders.Add(Add<tk2dSprite>("Border", element.transform).gameObject);
            }
            Button("Ok", wnd.transform, wnd, "OnButtonOk_Clicked");
            // New and Delete carry sprite buttons that the panel keeps.
            var create = Button("New", wnd.transform, wnd, "OnButtonCreate_Clicked").gameObject.AddComponent<tk2dSpriteButton>();
            var delete = Button("Delete", wnd.transform, wnd, "OnButtonDelete_Clicked").gameObject.AddComponent<tk2dSpriteButton>();
            return wnd.Set("buttonNew", create).Set("buttonDelete", delete);
        }

        static wqWindowCustomClip ConfirmPanel(Transform parent)
        {
            var wnd = Window<ConfirmPanel>(parent);
            // The confirm and message windows share this title-and-body layout; only their buttons
            // differ.
            wnd.Set("textTitle", Text("Title", wnd.transform)).Set("textBody", Text("Body", wnd.transform));
            Button("Yes", wnd.transform, wnd, "OnButtonClick_Yes");
            Button("No", wnd.transform, wnd, "OnButtonClick_No");
            return wnd;
        }

        static wqWindowCustomClip MessagePanel(Transform parent)
        {
            var wnd = Window<MessagePanel>(parent);
            wnd.Set("textTitle", Text("Title", wnd.transform)).Set("textBody", Text("Body", wnd.transform));
            Button("Ok", wnd.transform, wnd, "OnButtonClick_Ok");
            return wnd;
        }
    }
}
