// The MainMenu scene's settings, credits and achievements windows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using elrorel;
using TimeManagerEngine;
using UnityEngine;
using UnityEngine.Events;
using static Host.Inspector;

namespace Host
{
    public static partial class Scenes
    {
        static void MainMenuSettings(MainMenuManager menu, wqWindowManager windows)
        {
            var settings = (SettingsPanel)SettingsPanel(menu.transform);
            windows.windows.Add(settings);
            windows.windows.Add(settings.creditsWindow.GetComponent<CreditsPanel>());
            windows.windows.Add(AchievementsPanel(menu.transform));
        }

        /// A button that also plays the click sound, as the menu's buttons do.
        static tk2dUIItem SoundButton(string name, Transform parent, Component target, string method)
        {
            var item = Button(name, parent, target, method);
            item.gameObject.AddComponent<ButtonSound>();
            return item;
        }

        static tk2dUIToggleButton Toggle(string name, Transform parent, Component target, string method)
        {
            var toggle = SoundButton(name, parent, target, null).gameObject.AddComponent<tk2dUIToggleButton>();
            toggle.sendMessageTarget = target.gameObject;
            toggle.SendMessageOnToggleMethodName = method;
            return toggle;
        }

        /// A volume slider whose fill bar (a progress bar's scaled background) follows its value, a full and an empty
        /// icon, and a mute button whose sprite button shows the muted state (on a child, so that the mute button still
        /// takes clicks while it shows kDisabled).
        static void Volume(SettingsPanel wnd, Transform parent, string kind)
        {
            var slider = Add<tk2dUIScrollbar>(kind + "Slider", parent);
            slider.sendMessageTarget = wnd.gameObject;
            slider.SendMessageOnScrollMethodName = "OnSlider" + kind + "_ValueChanged";
            slider.thumbBtn = Add<tk2dUIItem>("Thumb", slider.transform);
            var fill = slider.gameObject.AddComponent<tk2dUIProgressBar>();
            fill.scalableBar = Add<tk2dSprite>("BackgroundFull", slider.transform).transform;
            slider.highlightProgressBar = fill;
            var mute = SoundButton(kind + "Mute", parent, wnd, "OnButton" + kind + "_Clicked");
            var state = Add<tk2dSprite>("Icon", mute.transform).gameObject.AddComponent<tk2dSpriteButton>();
            wnd.Set(kind.ToLower() + "Slider", slider).Set(kind.ToLower() + "Button", state)
                .Set("backgroundFull" + kind, fill.scalableBar.gameObject)
                .Set(kind.ToLower() + "Full", Add<tk2dSprite>(kind + "Full", parent).gameObject)
                .Set(kind.ToLower() + "Empty", Add<tk2dSprite>(kind + "Empty", parent).gameObject);
        }

        /// The settings window with its three tabs: settings, game mode and credits (the credits tab is the CreditsPanel).
        static wqWindowCustomClip SettingsPanel(Transform parent)
        {
            var wnd = Window<SettingsPanel>(parent);
            Transform t = wnd.transform;
            var tabs = new[] { ("Settings", "OnButtonSetting_Clicked"), ("Mode", "OnModeButtonClicked"), ("Credits", "OnButtonCredits_Clicked") }
                .Select(tab => Add<tk2dSprite>("Selected", SoundButton(tab.Item1 + "Tab", t, wnd, tab.Item2).transform).gameObject).ToArray();
            tabs[1].SetActive(false);
            tabs[2].SetActive(false);

            Transform settings = New("SettingsWindow", t).transform;
            Volume(wnd, settings, "Sound");
            Volume(wnd, settings, "Music");
            wnd.fullScreenToggle = Toggle("Fullscreen", settings, wnd, "OnToggleFullscreen_Toggle");
            wnd.systemCursorToggle = Toggle("SystemCursor", settings, wnd, "OnToggleSystemCursor_Changed");
            wnd.hintsToogle = Toggle("Hints", settings, wnd, "OnToggleHints_Toggle");
            wnd.buildVersion = Text("BuildVersion", settings).gameObject;

            var mode = New("ModeWindow", t);
            wnd.standartModeToggle = Toggle("Standart", mode.transform, wnd, "OnModeStandartChosen");
            wnd.easyModeToggle = Toggle("Easy", mode.transform, wnd, "OnModeEasyChosen");
            SoundButton("Close", mode.transform, wnd, "OnModeWindowClosed");
            mode.SetActive(false);

            var credits = CreditsPanel(wnd);
            SoundButton("Ok", t, wnd, "OnButtonOk_Clicked");
            SoundButton("Decline", t, wnd, "OnButtonDecline_Clicked");
            return wnd.Set("settingsControl", tabs[0]).Set("modeControl", tabs[1]).Set("creditsControl", tabs[2])
                .Set("settingWindow", settings.gameObject).Set("modeWindow", mode).Set("creditsWindow", credits.gameObject);
        }

        /// The credits tab. Its OK runs CreditsPanel.OnButtonOk_Clicked (the manager's ChangeWndTo to the settings window,
        /// which is already the current one); the panel's AnimatorEvents, fired on the OK's release as the panel's close
        /// clip would, turn the settings tab back on.
        static CreditsPanel CreditsPanel(SettingsPanel settings)
        {
            var wnd = Window<CreditsPanel>(settings.transform);
            Text("Text", wnd.transform, "Made by the game's makers.");
            var ok = SoundButton("Ok", wnd.transform, wnd, "OnButtonOk_Clicked");
            ok.SendMessageOnReleaseMethodName = "PanelStartCloseEvent";
            var close = new UnityEvent();
            close.AddListener(settings.OnButtonSetting_Clicked);
            wnd.gameObject.AddComponent<AnimatorEvents>().Set("m_OnStartOpen", new UnityEvent()).Set("m_OnEndOpen", new UnityEvent())
                .Set("m_OnStartClose", close).Set("m_OnEndClose", new UnityEvent());
            return wnd;
        }

        /// The achievements window: one row per achievement in a grid of 8 columns (the description shows below a row of
        /// the upper half and above one of the lower half), the description panel and OK. The trophy atlas holds a
        /// blank sprite for every name the rows ask for, earned and "_dis".
        static wqWindowCustomClip AchievementsPanel(Transform parent)
        {
            var wnd = Window<AchievementsPanel>(parent);
            var names = (Dictionary<AchievementType, string>)typeof(AchievementElement)
                .GetField("spritesnNames", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            var atlas = new tk2dSpriteCollectionData
            {
                name = "TrophiesAtlas",
                spriteDefinitions = names.Values.SelectMany(n => new[] { n, n + "_dis" }).Select(n => new tk2dSpriteDefinition { name = n }).ToArray(),
            };
            var types = Enum.GetValues(typeof(AchievementType)).Cast<AchievementType>().Where(a => a != AchievementType.MAX).ToList();
            for (int i = 0; i < types.Count; i++)
            {
                var row = Button(types[i].ToString(), wnd.transform, wnd, null);
                row.sendMessageTarget = row.gameObject;
                row.SendMessageOnDownMethodName = "OnButtonAchievement_Down";
                row.SendMessageOnUpMethodName = "OnButtonAchievement_Up";
                row.transform.localPosition = new Vector3((i % 8 - 3.5f) * 110f, 165f - i / 8 * 110f, 0f);
                var element = row.gameObject.AddComponent<AchievementElement>();
                element.type = types[i];
                element.offsetDirection = i / 8 < 2 ? -1f : 1f;
                element.trophieAtlas = atlas;
                element.trophieSprite = row.gameObject.AddComponent<tk2dSprite>();
            }

            var description = Add<AchievementDescription>("AchievementDescription", wnd.transform);
            description.panel = New("Panel", description.transform);
            description.titleLabel = Text("Title", description.panel.transform);
            description.bodyLabel = Text("Body", description.panel.transform);
            description.panel.SetActive(false);
            SoundButton("Ok", wnd.transform, wnd, "OnButtonOk_Clicked");
            return wnd;
        }
    }
}
