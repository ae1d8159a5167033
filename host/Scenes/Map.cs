// The scenes between the menu and the levels: the Loader, the level-select maps, the meta scene and the comics.
using System.Linq;
using elrorel;
using GnomesGarden.GUI;
using TimeManagerEngine;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using static Host.Inspector;

namespace Host
{
    public static partial class Scenes
    {
        static void RegisterMapScenes()
        {
            SceneManager.Register("Loader", Loader);
            SceneManager.Register("MetaMap", MetaMap);
            SceneManager.Register("MetaMapExtra", MetaMapExtra);
            SceneManager.Register("MetaScene", MetaScene);
            for (int i = 1; i <= 11; i++) SceneManager.Register("Comics" + i.ToString("D2"), Comics);
            for (int i = 2; i <= 5; i++) SceneManager.Register("Comics" + i.ToString("D2") + "_additional", Comics);
        }

        /// The loading screen: the progress bar, and what draws a level's background into a texture while the level loads
        /// (the grid and environment it fills from the level file, its camera, the texture kept for the level).
        static void Loader()
        {
            Add<Camera>("Camera").gameObject.AddComponent<tk2dCamera>();
            var loader = Add<TimeManagerEngine.Loader>("Loader");
            loader.progress = Add<tk2dUIProgressBar>("ProgressBar", loader.transform);
            loader.progresRender = loader.progress.gameObject.AddComponent<MeshRenderer>();
            LocalizedText("Label", loader.transform, "loader_txt_loading");

            var back = Add<BackTextureManager>("BackTextureManager");
            back.backTextureCamera = Add<Camera>("BackCamera", back.transform);
            back.backTK2dCamera = back.backTextureCamera.gameObject.AddComponent<tk2dCamera>();
            back.backTextureCamera.gameObject.SetActive(false);
            Add<HexGrid>("HexGrid");
            Add<EnvironmentManager>("EnvironmentManager");
            Add<BackgroundRenderTexture>("BackgroundRenderTexture").backMaterial = new Material();
            LevelDrawing();
        }

        /// A text whose LocalizationItem fills it from the table.
        static tk2dTextMesh LocalizedText(string name, Transform parent, string key)
        {
            var text = Text(name, parent);
            text.gameObject.AddComponent<LocalizationItem>().stringId = key;
            return text;
        }

        /// The parts every map scene shares: the manager with its window manager, the fades, the bottom panel with the
        /// menu, settings and trophy buttons, the info panels, the input blocker, the buy/restore buttons with their
        /// loading overlay, and the settings, achievements and unlock windows. The scene's own bottom buttons (name, the
        /// manager's method) join the shared ones, with their click sound and tip.
        static MetaMapManager MapManager(bool extra, params (string name, string method)[] buttons)
        {
            Add<Camera>("Camera").gameObject.AddComponent<tk2dCamera>();
            var map = Add<MetaMapManager>("MetaMapManager");
            var windows = map.gameObject.AddComponent<wqWindowManager>();
            map.windowManager = windows;
            map.gameObject.AddComponent<wqSingleWindowManager>().wndManager = windows;
            Transform root = map.transform;

            var shadow = Add<UnityEngine.UI.Image>("Shadow", root);
            shadow.gameObject.SetActive(false);
            var bottom = Anim("BottomPanel", root, "bottom_panel_show", "bottom_panel_hide");
            Button("MainMenu", bottom.transform, map, "MoveToMainMenu");
            Button("Settings", bottom.transform, map, "OpenSettingsPanel");
            var trophy = Button("Trophy", bottom.transform, map, "OpenAchievementsPanel");
            foreach (var (name, method) in buttons) Button(name, bottom.transform, map, method);
            foreach (Transform button in bottom.transform) button.gameObject.AddComponent<ButtonSound>();
            Tips(root, "metamap_hnt_", bottom.transform.Cast<Transform>());

            var infoPanel = New("InfoPanel", root);
            LocalizedText("Text", infoPanel.transform, "metamap_txt_extra_locked");
            Button("Close", infoPanel.transform, map, "DisableInfoPanel");
            Cover(infoPanel, -10f).SetActive(false);
            var levelInfo = MapInfoPanel("LevelInfoPanel", root, map, "hidden_txt_info", true);
            var worldInfo = MapInfoPanel("WorldInfoPanel", root, map, null, false);
            var message = New("MessagePanel", root);
            LocalizedText("Text", message.transform, "metamap_txt_extra_hint");
            message.SetActive(false);
            var blocker = Cover(New("UIBlocker", root), -5f);
            blocker.SetActive(false);
            var select = Sprite("SelectEffect", root, "mainmap_select");

            map.m_BuyButton = Button("Buy", root, map, "OnButtonBuy_Clicked").gameObject.AddComponent<tk2dSpriteButton>();
            map.m_BuyButtonLabel = LocalizedText("Label", map.m_BuyButton.transform, "metamap_btn_buy");
            map.m_RestoreButton = Button("Restore", root, map, "OnButtonRestore_Clicked").gameObject.AddComponent<tk2dSpriteButton>();
            map.m_RestoreButtonLabel = LocalizedText("Label", map.m_RestoreButton.transform, "metamap_btn_restore");
            map.m_ShadowBack = Sprite("LoadingShadow", root);
            Cover(map.m_ShadowBack.gameObject, -100f);
            map.m_SpriteAnim = Sprite("LoadingSpinner", root, "loading");
            map.m_ShadowBack.gameObject.SetActive(false);
            map.m_SpriteAnim.gameObject.SetActive(false);
            map.selectEffect = select.gameObject;

            map.Set("bottomPanelAnim", bottom).Set("shadowScene", shadow).Set("trophyButton", trophy.gameObject)
                .Set("infoPanel", infoPanel).Set("levelInfoPanel", levelInfo).Set("worldInfoPanel", worldInfo)
                .Set("messagePanel", message).Set("uiBlocker", blocker).Set("isMetaMapExtra", extra);

            var settings = (SettingsPanel)SettingsPanel(root);
            windows.windows.Add(settings);
            windows.windows.Add(settings.creditsWindow.GetComponent<CreditsPanel>());
            windows.windows.Add(AchievementsPanel(root));
            windows.windows.Add(UnlockLevelsPanel(root));
            Stack(windows);
            return map;
        }

        /// An info panel that a map button fills: a title (fixed, or filled by the button), the stars and levels texts in a
        /// Counter group (the level info panel holds them one level deeper, in a Body, as its button opens the panel three
        /// levels above the stars text, and the world buttons two), the level text, and Close, which the manager handles.
        static GameObject MapInfoPanel(string name, Transform parent, MetaMapManager map, string titleKey, bool body)
        {
            var panel = New(name, parent);
            var content = body ? New("Body", panel.transform).transform : panel.transform;
            if (titleKey != null) LocalizedText("Title", content, titleKey);
            else Text("Title", content);
            var counter = New("Counter", content);
            Text("Stars", counter.transform);
            Text("Levels", counter.transform);
            Text("Level", content);
            Button("Close", panel.transform, map, "DisableInfoPanel");
            Cover(panel, -10f).SetActive(false);
            return panel;
        }

        static tk2dTextMesh TextAt(GameObject panel, string path)
        {
            return panel.transform.Find(path).GetComponent<tk2dTextMesh>();
        }

        /// The window that offers the full game or a rewarded video for the next level.
        static wqWindowCustomClip UnlockLevelsPanel(Transform parent)
        {
            var wnd = Window<UnlockLevelsPanel>(parent);
            Transform t = wnd.transform;
            wnd.unlockLevelsLabel = LocalizedText("UnlockLevels", t, "unlock_txt_unlock_levels");
            wnd.noAdvertisementLabel = LocalizedText("NoAdvertisement", t, "unlock_txt_no_advertisement");
            wnd.noInternetLabel = LocalizedText("NoInternet", t, "unlock_txt_no_internet");
            wnd.m_BuyButton = Button("Buy", t, wnd, "OnButtonBuy_Clicked").gameObject.AddComponent<tk2dSpriteButton>();
            wnd.m_BuyLabel = LocalizedText("Label", wnd.m_BuyButton.transform, "metamap_btn_buy");
            wnd.m_BuyAnim = Sprite("Spinner", wnd.m_BuyButton.transform).gameObject.AddComponent<tk2dSpriteAnimator>();
            wnd.m_PlayButton = Button("Video", t, wnd, "OnButtonVideo_Clicked").gameObject.AddComponent<tk2dSpriteButton>();
            wnd.m_PlayIcon = Sprite("Icon", wnd.m_PlayButton.transform, "unlock_video");
            wnd.m_PlayAnim = Sprite("Spinner", wnd.m_PlayButton.transform).gameObject.AddComponent<tk2dSpriteAnimator>();
            Button("Close", t, wnd, "OnButtonClose_Clicked");
            wnd.m_ShadowBack = Sprite("LoadingShadow", t);
            Cover(wnd.m_ShadowBack.gameObject, -5f);
            wnd.m_SpriteAnim = Sprite("LoadingSpinner", t, "loading");
            wnd.m_ShadowBack.gameObject.SetActive(false);
            wnd.m_SpriteAnim.gameObject.SetActive(false);
            return wnd;
        }

        /// A level's marker on the map: the marker sprite (set by the button), the flag with the level number, three stars
        /// and the road to it.
        static MapLevelButton LevelButton(int num, Transform parent, tk2dSpriteCollectionData atlas, bool hidden)
        {
            var item = Add<tk2dUIItem>("Level" + num, parent);
            item.transform.localPosition = new Vector3((num - 1) % 10 * 180f - 800f, (num - 1) / 10 * 160f - 300f, 0f);
            var button = item.gameObject.AddComponent<MapLevelButton>();
            button.levelNum = num;
            button.mapButtonAtlas = atlas;
            button.buttonSprite = item.gameObject.AddComponent<tk2dSprite>();
            button.btnRenderer = item.gameObject.AddComponent<MeshRenderer>();
            button.btnCollider = item.gameObject.AddComponent<BoxCollider>();
            button.flag = New("Flag", item.transform);
            button.startCount = Text("Number", button.flag.transform);
            button.starsGroup = New("Stars", item.transform);
            button.stars = Enumerable.Range(1, 3).Select(i => Sprite("Star" + i, button.starsGroup.transform, "mainmap_star").gameObject).ToArray();
            button.road = Sprite("Road", item.transform, "mainmap_road").gameObject;
            return button.Set("isHidden", hidden);
        }

        /// A world's info button: levels done and stars over its ten levels, shown in the world info panel.
        static void WorldButton(int world, Transform parent, MetaMapManager map)
        {
            var panel = map.transform.Find("WorldInfoPanel").gameObject;
            var info = Add<StageInfo>("World" + world, parent);
            Button("Info", info.transform, info, "OnButtonClciked");
            info.Set("world", world).Set("fromLvl", (world - 1) * 10).Set("toLvl", world * 10)
                .Set("levels", TextAt(panel, "Counter/Levels")).Set("stars", TextAt(panel, "Counter/Stars"))
                .Set("worldText", TextAt(panel, "Title")).Set("messagePanel", panel);
        }

        static void StarsTotal(Transform parent)
        {
            var view = Add<StarsView>("StarsView", parent);
            view.Set("starsText", Text("Stars", view.transform));
        }

        /// Clouds drifting over the map, one of each speed.
        static void Clouds(Transform parent)
        {
            var atlas = new tk2dSpriteCollectionData { name = "CloudsAtlas" };
            for (int i = 1; i <= 4; i++)
            {
                var cloud = Add<SkyCloud>("Cloud" + i, parent);
                cloud.index = i;
                cloud.cloudAtlas = atlas;
                cloud.cloudSprite = Sprite("Sprite", cloud.transform, "cloud0" + i);
                cloud.transform.position = new Vector3(-1500f + 600f * i, i < 3 ? 300f : 550f, 0f);
            }
        }

        /// The map of the hidden-object and standard levels (1-50): level markers, the hidden levels' star locks, world info,
        /// ambience, the star total, the rate prompt, and the buttons to play, to the meta scene and to the extra map.
        static void MetaMap()
        {
            var map = MapManager(false, ("Play", "MoveToGame"), ("MetaScene", "MoveToMetaScene"), ("ExtraLevels", "MoveToExtraLevels"));
            Transform root = map.transform;
            map.Set("extraLevelsButton", root.Find("BottomPanel/ExtraLevels").gameObject);

            var levelInfo = root.Find("LevelInfoPanel").gameObject;
            var atlas = new tk2dSpriteCollectionData { name = "MapButtonsAtlas" };
            var levels = New("Levels", root).transform;
            for (int n = 1; n <= 10; n++)
            {
                var hidden = Add<HiddenMapLevelButton>("Hidden" + n, levels);
                var marker = LevelButton(n, hidden.transform, atlas, true);
                var item = marker.GetComponent<tk2dUIItem>();
                item.sendMessageTarget = hidden.gameObject;
                item.SendMessageOnClickMethodName = "OnButtonClicked";
                var lockButton = Button("Lock", hidden.transform, hidden, "OnButtonClicked");
                lockButton.gameObject.AddComponent<tk2dSprite>().SetSprite(atlas, "mainmap_lock");
                hidden.Set("startsForShow", 9).Set("fromLvl", 6 + 4 * n).Set("toLvl", 10 + 4 * n).Set("number", n)
                    .Set("objectsToHide", marker.buttonSprite).Set("button", lockButton.gameObject)
                    .Set("stars", TextAt(levelInfo, "Body/Counter/Stars")).Set("level", TextAt(levelInfo, "Body/Level"));
            }
            for (int n = 11; n <= 50; n++) LevelButton(n, levels, atlas, false);

            for (int w = 1; w <= 4; w++) WorldButton(w, root, map);
            for (int n = 15; n <= 45; n += 10)
            {
                var env = Add<MapEnvironmentObject>("Ambience" + n, root);
                env.levelNum = n;
                env.envObject = Sprite("Object", env.transform, "mainmap_env" + n).gameObject;
                env.envObject.SetActive(false);
                env.anim = Anim("Animation", env.transform, "idle");
            }
            Clouds(root);
            StarsTotal(root);

            var rate = Add<Rate>("RatePanel", root);
            Cover(rate.gameObject, -10f);
            LocalizedText("Text", rate.transform, "rate_txt_question");
            Button("Estimate", rate.transform, rate, "Estimate");
            Button("Never", rate.transform, rate, "NeverAsk");
            Button("Later", rate.transform, rate, "Cancel");
        }

        /// The map of the collector levels (51-60): their markers, world 5's info, and the way back to the main map.
        static void MetaMapExtra()
        {
            var map = MapManager(true, ("Play", "MoveToGame"), ("MetaMap", "MoveToMetaMap"));
            Transform root = map.transform;
            var atlas = new tk2dSpriteCollectionData { name = "MapButtonsAtlas" };
            var levels = New("Levels", root).transform;
            for (int n = 51; n <= 60; n++) LevelButton(n, levels, atlas, false);
            WorldButton(5, root, map);
            Clouds(root);
            StarsTotal(root);
        }

        /// The meta scene's map part: the manager and its way back to the map (the coin shop is built by its own code).
        static void MetaScene()
        {
            var map = MapManager(false, ("MetaMap", "MoveToMetaMap"));
            MetaSceneShop(map.transform);
        }

        /// A comics scene. The ComicsNN scenes open their panels one after another (ComicsController: Next closes the open
        /// panel and opens the next; after the last one the scene moves on); the ComicsNN_additional scenes scroll a strip of
        /// pages under a fade (ComicsManager: Next scrolls, and on the last page fades out and moves on).
        static void Comics()
        {
            Add<Camera>("Camera").gameObject.AddComponent<tk2dCamera>();
            string scene = SceneManager.GetActiveScene().name;
            if (scene.EndsWith("_additional"))
            {
                ComicsStrip(scene);
                return;
            }
            var comics = Add<ComicsController>("Comics");
            var panels = Enumerable.Range(1, 3).Select(i => Add<Animator>("Panel" + i, comics.transform)).ToArray();
            foreach (var panel in panels) Sprite("Picture", panel.transform, scene.ToLower() + "_" + panel.name.Substring(5));
            panels[0].SetBool("IsOpened", true);
            panels[1].gameObject.SetActive(false);
            panels[2].gameObject.SetActive(false);
            var finished = new UnityEvent();
            finished.AddListener(comics.ChangeScene);
            comics.Set("m_ComicsObjects", panels).Set("m_OnComicsFinished", finished);
            Button("Next", comics.transform, comics, "ChangeComics").SendMessageOnDownMethodName = "OnButtonClick";
        }

        static void ComicsStrip(string scene)
        {
            var comics = Add<ComicsManager>("Comics");
            var windows = comics.gameObject.AddComponent<wqWindowManager>();
            var shadow = Sprite("Shadow", comics.transform);
            shadow.gameObject.SetActive(false);
            var bottom = Anim("BottomPanel", comics.transform, "bottom_panel_show", "bottom_panel_hide");
            Button("Next", bottom.transform, comics, "OnButton_Next");
            var holder = New("Pages", comics.transform);
            var pages = Enumerable.Range(1, 3).Select(i => Sprite("Page" + i, holder.transform, scene.ToLower() + "_" + i).gameObject).ToArray();
            for (int i = 0; i < pages.Length; i++) pages[i].transform.localPosition = new Vector3(i * 1024f, 0f, 0f);
            comics.Set("windowManager", windows).Set("bottomPanelAnim", bottom).Set("shadowScene", shadow).Set("panelsHolder", holder)
                .Set("panels", pages).Set("lastTextMesh", LocalizedText("Text", pages[2].transform, "comics_txt_to_be_continued"));
        }
    }
}
