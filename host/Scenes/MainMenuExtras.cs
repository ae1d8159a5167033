// The MainMenu scene's extras: the music player, the concept art and the strategy guide.
using System.Collections.Generic;
using System.Linq;
using GnomesGarden.GUI;
using TimeManagerEngine;
using UnityEngine;
using static Host.Inspector;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Expects MainMenu to have built the bottom panel, welcome label and Extras button
        /// already; if any path is missing, Find returns null and the Select throws when it reads
        /// gameObject.
        /// </summary>
        static void MainMenuExtras(MainMenuManager menu, ExtraWindow extra)
        {
            Transform root = menu.transform;
            // What the two windows turn back on when they close.
            var shown = new[] { root.Find("BottomPanel"), root.Find("WelcomeLabel"), root.Find("BottomPanel/Extras") }.Select(t => t.gameObject).ToArray();

            var music = Add<MusicWindow>("MusicWindow", root);
            // Each window names its own object as the one to hide, sits at depth -10 like the
            // extra window, and starts inactive.
            Cover(music.Set("objectsToHide", music.gameObject).gameObject, -10f).SetActive(false);
            // Each clip has 60 * 44100 samples, mono, at 44100 Hz, so it lasts 60 seconds; there
            // are three of them.
            var clips = new[] { "music_main_menu", "music_01", "music_02" }.Select(n => AudioClip.Create(n, 60 * 44100, 1, 44100, false)).ToList();
            // One row per clip, Track1 to Track3, so row i plays clip i - 1.
            var rows = Enumerable.Range(1, clips.Count).Select(i => TrackRow("Track" + i, music.transform)).ToList();
            Button("Close", music.transform, music, "Hide");
            music.Set("extraWindow", extra).Set("audioSource", music.gameObject.AddComponent<AudioSource>()).Set("audioClips", clips)
                .Set("audioViews", rows).Set("showObject1", shown[0]).Set("showObject2", shown[1]).Set("showObject3", shown[2]);

            var art = Add<ConceptArtWindow>("ConceptArtWindow", root);
            Cover(art.Set("objectsToHide", art.gameObject).gameObject, -10f).SetActive(false);
            var icon = Add<tk2dSprite>("Picture", art.transform);
            // The picture's collection holds three definitions named "0", "1" and "2";
            // countTexture below reads this count, which is 3.
            icon.Collection = new tk2dSpriteCollectionData
            {
                spriteDefinitions = Enumerable.Range(0, 3).Select(i => new tk2dSpriteDefinition { name = i.ToString() }).ToArray()
            };
            var next = Button("Next", art.transform, art, "NextIcon");
            var prev = Button("Prev", art.transform, art, "PrevIcon");
            // The concept art window's save button calls Download on the window itself, not on a
            // row.
            var save = SaveButton(art.transform, art, "Download");
            Button("Close", art.transform, art, "Hide");
            art.Set("extraWindow", extra).Set("nextButton", next.gameObject).Set("prevButton", prev.gameObject).Set("icon", icon)
                .Set("countTexture", icon.Collection.Count).Set("downloadButton", save.gameObject)
                .Set("showObject1", shown[0]).Set("showObject2", shown[1]).Set("showObject3", shown[2]);

            extra.Set("musicWindow", music).Set("conceptArtWindow", art);
            Button("Music", extra.transform, extra, "OnMusicWindowClicked");
            Button("ConceptArt", extra.transform, extra, "OnConceptArtWindowClicked");
            // Guide bypasses the extra window and calls the menu's OpenStrategyGuidePanel.
            Button("Guide", extra.transform, menu, "OpenStrategyGuidePanel");
            Button("Close", extra.transform, extra, "Hide");

            // The guide is stored in the menu's field "strategyGuid" under that exact name.
            menu.Set("strategyGuid", StrategyGuide(root, menu));
        }

        static AudioPlayerView TrackRow(string name, Transform parent)
        {
            var row = Add<AudioPlayerView>(name, parent);
            var label = Text("Name", row.transform);
            var play = Button("Play", row.transform, row, "OnPlayButtonClicked");
            var pause = Button("Pause", row.transform, row, "OnPauseButtonClicked");
            // Each row has its own save button that calls the row's download method.
            var save = SaveButton(row.transform, row, "OnDownloadButtonClicked");
            return row.Set("audioClipName", label).Set("playButton", play.gameObject)
                .Set("pauseButton", pause.gameObject).Set("downLoadButton", save.gameObject);
        }

        /// A save button: the button to click, the done mark and the progress fill.
        static DownloadButton SaveButton(Transform parent, Component target, string method)
        {
            // The progress fill starts empty and the done mark hidden; the clickable part is a
            // child named "Button".
            var save = Add<DownloadButton>("Download", parent);
            var progress = Add<UnityEngine.UI.Image>("Progress", save.transform);
            progress.fillAmount = 0f;
            var done = Add<tk2dSprite>("Done", save.transform);
            done.SetSprite("done");
            done.gameObject.SetActive(false);
            return save.Set("progreesImage", progress).Set("downloadButton", Button("Button", save.transform, target, method).gameObject)
                .Set("doneButton", done.gameObject);
        }

        /// The strategy guide: the three level groups, the level list and the tips of the chosen level; Close calls the
        /// menu's (or the level GUI's) close method.
        static LevelHit StrategyGuide(Transform parent, Component menu, string closeMethod = "CloseStrategyGuidePanel")
        {
            // The panel at depth -10 starts hidden and is what the guide hides and shows; callers
            // other than the menu can pass their own close method.
            var guide = Add<LevelHit>("StrategyGuide", parent);
            Transform panel = Cover(New("Panel", guide.transform), -10f).transform;
            panel.gameObject.SetActive(false);
            var close = Button("Close", panel, menu, closeMethod);
            Transform body = New("Body", panel).transform;

            var groups = New("Groups", body);
            var list = Add<tk2dUIScrollableArea>("LevelsList", body);
            list.contentContainer = New("Content", list.transform);
            // Forty list buttons, Level01 to Level40 ("D2" pads 7 to "07"), with no click target;
            // the three group buttons are appended after them at indices 40 to 42, which
            // countButtons = 3 matches.
            var buttons = Enumerable.Range(1, 40).Select(i => LevelButton("Level" + i.ToString("D2"), list.contentContainer.transform, null, null)).ToList();
            buttons.Add(LevelButton("Bonus", groups.transform, guide, "OnChooseBonusLevels"));
            buttons.Add(LevelButton("Standard", groups.transform, guide, "OnChooseStandartLevels"));
            buttons.Add(LevelButton("Collector", groups.transform, guide, "OnChooseCollectorLevels"));

            var tips = Add<tk2dUIScrollableArea>("TipsArea", body);
            tips.contentContainer = New("Content", tips.transform);
            Transform content = tips.contentContainer.transform;
            // Headings get their own name as text and the three body texts start empty, so
            // texts[0] is "Tasks" and texts[1] is the empty task description.
            var texts = new[] { "Tasks", "TaskText", "Strategy", "StrategyText", "Tip", "TipText" }
                .Select(n => Text(n, content, n.EndsWith("Text") ? "" : n)).ToArray();
            var scrollbar = Add<tk2dUIScrollbar>("Scrollbar", tips.transform);
            scrollbar.thumbBtn = Add<tk2dUIItem>("Thumb", scrollbar.transform);
            // The tips area stays hidden until a level is chosen.
            tips.gameObject.SetActive(false);

            // The small picture opens the large one, and Shrink closes it again; both start
            // hidden.
            var picture = Button("LevelPicture", body, guide, "OnShowedPicture");
            Add<tk2dSprite>("Image", picture.transform);
            picture.gameObject.SetActive(false);
            var large = New("LargePicture", panel);
            Button("Shrink", large.transform, guide, "OnClosedPicture");
            Add<tk2dSprite>("Image", large.transform);
            large.SetActive(false);

            return guide.Set("task", texts[0].gameObject).Set("taskDescription", texts[1]).Set("strategy", texts[2].gameObject)
                .Set("strategyDescription", texts[3]).Set("tip", texts[4].gameObject).Set("tipDescription", texts[5])
                .Set("levelPicture", picture.gameObject).Set("objectsToHide", panel.gameObject).Set("pictureIncreased", large)
                .Set("closedButton", close.gameObject).Set("body", body.gameObject).Set("_scrollableArea", tips).Set("_scrollbar", scrollbar)
                .Set("_scrollableAreaLevels", list).Set("levelsButton", buttons.Select(b => b.gameObject).ToList())
                .Set("menuLevels", groups).Set("countButtons", 3);
        }

        /// A button of the guide's level list: its label first and its "chosen" mark fifth, as LevelHit reads them.
        static tk2dUIItem LevelButton(string name, Transform parent, Component target, string method)
        {
            // With no target the item is a plain tk2dUIItem that sends no click.
            var item = target != null ? Button(name, parent, target, method) : Add<tk2dUIItem>(name, parent);
            Text("Label", item.transform, name);
            // Hidden placeholders for the button's background, frame and stars, added before
            // Chosen; adding a child earlier here moves Chosen from fifth place.
            foreach (string art in new[] { "Back", "Frame", "Stars" }) New(art, item.transform).SetActive(false);
            Add<tk2dSprite>("Chosen", item.transform).SetSprite("chosen");
            // Every level button starts hidden, so it shows only when the guide turns it on.
            item.gameObject.SetActive(false);
            return item;
        }
    }
}
