// The Splash scene: the global services (settings, audio, game timer), the logo, the copyright line, the ads start-up
// and the launcher that moves on to the main menu.
using System;
using System.Collections.Generic;
using System.Linq;
using ColorSpin.UI;
using TimeManagerEngine;
using UnityEngine;
using static Host.Inspector;

namespace Host
{
    public static partial class Scenes
    {
        static void Splash()
        {
            var settings = Add<ProjectSettings>("ProjectSettings");
            settings.cursorTexture = new Texture2D(1, 1);
            var messagePanel = New("MessagePanel", settings.transform);
            Text("Message", messagePanel.transform, "This copy of the game cannot be started here.");
            Button("ExitButton", messagePanel.transform, settings, "OnExit_Click");
            Cover(messagePanel, -10f).SetActive(false);
            settings.messagePanel = messagePanel;

            Audio();
            Add<AppTimer>("AppTimer");
            Add<AnimationsLibsManager>("AnimationsLibsManager").Set("waterlilySpriteAnimation", new tk2dSpriteAnimation());
            Add<Camera>("Camera").gameObject.AddComponent<tk2dCamera>();

            var logo = Add<LogoLoader>("Logo");
            logo.logoRender = logo.gameObject.AddComponent<MeshRenderer>();
            logo.nameLogo = "logo";
            var copyright = Add<CopyrightText>("Copyright");
            copyright.copyrightText = Text("CopyrightText", copyright.transform);
            Add<MediaManager>("MediaManager");

            var launcher = Add<SceneLauncherButton>("Launcher").Set("sceneName", "MainMenu");
            Button("LauncherButton", launcher.transform, launcher, "OnButtonClicked");
        }

        /// The audio service with a blank clip for every sound and music id (music tracks last a minute, sounds a second).
        static void Audio()
        {
            var audio = Add<AudioManager>("AudioManager");
            var ids = Enum.GetValues(typeof(AudioClipId)).Cast<AudioClipId>().ToList();
            Func<AudioClipId, AudioClipEntity> entity = id => new AudioClipEntity().Set("id", id)
                .Set("targetAudioClip", AudioClip.Create(id.ToString(), id.ToString().StartsWith("music") ? 60 * 44100 : 44100, 1, 44100, false));
            audio.Set("soundAudioClipEntities", ids.Where(i => !i.ToString().StartsWith("music")).Select(entity).ToList());
            audio.Set("musicAudioClipEntities", ids.Where(i => i.ToString().StartsWith("music")).Select(entity).ToList());
            audio.Set("gameMusicIds", new List<AudioClipId> { AudioClipId.music_01, AudioClipId.music_02, AudioClipId.music_03 });
        }
    }
}
