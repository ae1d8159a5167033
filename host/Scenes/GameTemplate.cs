// The GameTemplate scene, where a level is played: the level's managers, the game GUI with its windows and panels,
// and the prefab templates the managers instantiate (map objects, units, effects, markers).
using System.Collections.Generic;
using System.Linq;
using elrorel;
using TimeManagerEngine;
using UnityEngine;
using UnityEngine.SceneManagement;
using static Host.Inspector;

namespace Host
{
    public static partial class Scenes
    {
        static void RegisterLevelScenes()
        {
            SceneManager.Register("GameTemplate", GameTemplate);
        }

        static void GameTemplate()
        {
            var camera = Add<Camera>("Camera");
            camera.gameObject.AddComponent<GnomesGarden.Utils.CameraHandler>().Set("mainCamera", camera)
                .Set("tk2DCamera", camera.gameObject.AddComponent<tk2dCamera>());
            Add<ScheduleHelper>("ScheduleHelper");
            Add<LevelDataManager>("LevelDataManager");
            Add<TaskManager>("TaskManager");
            Add<GameLogicManager>("GameLogicManager");
            Add<PathGraph>("PathGraph");
            Add<HexGrid>("HexGrid");
            var env = Add<EnvironmentManager>("EnvironmentManager");
            Add<EnemyManager>("EnemyManager");
            Add<BoostsManager>("BoostsManager");
            Add<TutorialsManager>("TutorialsManager");
            Add<AchievementManager>("AchievementManager");
            Add<PathesUtility>("PathesUtility");
            Add<PathesHighlighter>("PathesHighlighter").prefab_PathPoint = Prefab(Sprite("PathPoint", null, "path_point_green").gameObject);

            var queue = Add<ActionsQueueManager>("ActionsQueueManager");
            queue.prefab_checkmark = Prefab(Sprite("Checkmark").gameObject);
            queue.prefab_circle = Prefab(Sprite("Circle").gameObject);

            var data = Add<ObjectsDataManager>("ObjectsDataManager");
            data.effectSystem = EffectsSystem(data.transform);

            Effects(Add<EffectManager>("EffectManager"));
            ActionPanels(Add<ActionPanelsManager>("ActionPanelsManager"));
            InfoPanels(Add<InfoPanelManager>("InfoPanelManager"));
            LevelObjects(Add<ObjectsManager>("ObjectsManager"));
            GameGui();
            LevelExtras();
            LevelHints();
            LevelSettings();
            GuiLayers();
            LevelDrawing();
        }

        static T Prefab<T>(T obj) where T : Object
        {
            EngineLoop.Prefab(obj as GameObject ?? (obj as Component).gameObject);
            return obj;
        }

        /// A blank tk2d sprite with its renderer.
        static tk2dSprite Sprite(string name, Transform parent = null, string spriteName = null)
        {
            var sprite = Add<tk2dSprite>(name, parent);
            sprite.gameObject.AddComponent<MeshRenderer>();
            if (spriteName != null) sprite.SetSprite(new tk2dSpriteCollectionData(), spriteName);
            return sprite;
        }

        static Animation Anim(string name, Transform parent, params string[] clips)
        {
            var anim = Add<Animation>(name, parent);
            foreach (string clip in clips) anim.AddClip(new AnimationClip(clip, 0.5f), clip);
            if (clips.Length > 0) anim.clip = anim.clips[0];
            return anim;
        }

        static ParticleSystem Particles(string name, Transform parent)
        {
            return Add<ParticleSystem>(name, parent);
        }

        /// The coins effect that a picked up coin plays through the object data manager's effects system.
        static EffectsSystem EffectsSystem(Transform parent)
        {
            var system = Add<EffectsSystem>("EffectsSystem", parent);
            var coins = Prefab(Add<ParticleSystemEffect>("Coins_Effect"));
            coins.Set("effect", coins.gameObject.AddComponent<ParticleSystem>());
            system.Set("effects", new[] { new EffectData { Id = "Coins_Effect", PreCreation = 1, Effect = coins } });
            return system;
        }

        /// One prefab per EffectType, in the manager's order; each plays for a short while.
        static void Effects(EffectManager manager)
        {
            GameObject Default(string name)
            {
                var effect = Prefab(Add<EffectDefault>(name));
                effect.particleSystems = new[] { Particles("Particles", effect.transform) };
                effect.animations = new Animation[0];
                return effect.gameObject;
            }
            var finish = Prefab(Add<EffectFinishLevel>("EffectFinishLevel"));
            finish.particleSystems = new[] { Particles("Fireworks", finish.transform) };
            manager.effectFinishLevel = finish.gameObject;
            manager.effectBuildingEnd = Default("EffectBuildingEnd");
            manager.effectBuildingLevelUp = Default("EffectBuildingLevelUp");
            var loop = Prefab(Add<EffectDefault>("EffectBuildingLoop"));
            loop.particleSystems = new[] { Particles("Dust", loop.transform) };
            loop.particleSystems[0].loop = true;
            loop.animations = new Animation[0];
            manager.effectBuildingLoop = loop.gameObject;
            manager.effectStoneDestruction = Default("EffectStoneDestruction");
            manager.effectWoodDestruction = Default("EffectWoodDestruction");
            manager.effectWorkSpark = Default("EffectWorkSpark");
            manager.effectFallDownResource = Resource("EffectFallDownResource");
            manager.effectFlyUpResurces = Resource("EffectFlyUpResources");
            manager.effectResourceGroup = Prefab(Add<EffectResourcesGroup>("EffectResourcesGroup")).gameObject;
            manager.effectFarmGrow = Default("EffectFarmGrow");
            var fly = Prefab(Add<EffectItemFly>("EffectItemFly"));
            fly.starParticles = Particles("Stars", fly.transform);
            fly.obstacle = MapObject<Obstacle>("Item", fly.transform, 0, boxCollider: false);
            manager.effectItemFly = fly.gameObject;
            manager.effectSeed = Default("EffectSeed");
            manager.effectCommonMagic = Default("EffectCommonMagic");
            manager.effectBoostAvailable = Default("EffectBoostAvailable");
            manager.effectButterflies = Default("EffectButterflies");
            manager.effectFeather = Default("EffectFeather");
            manager.effectRacoon = Default("EffectRacoon");
        }

        /// A resource amount flying up from (or falling onto) an object: an icon and a value.
        static GameObject Resource(string name)
        {
            var effect = Prefab(Add<EffectResource>(name));
            effect.particleSystems = new ParticleSystem[0];
            effect.animations = new[] { Anim("Fly", effect.transform, "fly") };
            effect.icon = Icon("Icon", effect.transform);
            effect.value = Text("Value", effect.transform);
            return effect.gameObject;
        }

        static GameIconView Icon(string name, Transform parent)
        {
            var sprite = Sprite(name, parent);
            var icon = sprite.gameObject.AddComponent<GameIconView>();
            icon.iconSprite = sprite;
            icon.iconsAtlas = new tk2dSpriteCollectionData();
            return icon;
        }

        /// The refusal panels (no way, no well, no sheepfold, not enough of one to four resources) and the work panel.
        static void ActionPanels(ActionPanelsManager manager)
        {
            Transform container = New("Panels", manager.transform).transform;
            manager.panelsContainer = container.gameObject;
            GameObject Panel(string name, string text)
            {
                var panel = New(name, container);
                Text("Text", panel.transform, text);
                panel.SetActive(false);
                return panel;
            }
            manager.noWayPanel = Panel("NoWayPanel", "No way!");
            manager.noWellPanel = Panel("NoWellPanel", "No well!");
            manager.sheepFoldNotRestored = Panel("SheepfoldNotRestoredPanel", "Restore the sheepfold!");
            manager.noResourcesPanels = Enumerable.Range(1, 4).Select(count =>
            {
                var panel = Add<NoResourcesPanel>("NoResourcesPanel" + count, container);
                panel.icon = new GameIconView[count];
                panel.textValue = new tk2dTextMesh[count];
                for (int i = 0; i < count; i++)
                {
                    panel.icon[i] = Icon("Icon" + (i + 1), panel.transform);
                    panel.textValue[i] = Text("Need" + (i + 1), panel.transform);
                }
                panel.gameObject.SetActive(false);
                return panel;
            }).ToArray();
            var work = Prefab(Add<WorkPanel>("WorkPanel"));
            work.Set("timerLabel", Text("Timer", work.transform));
            manager.workPanel = work.gameObject;
        }

        /// The info panels shown on hover, one per count of resource kinds that an object needs and gives.
        static void InfoPanels(InfoPanelManager manager)
        {
            manager.panelsContainer = New("InfoPanels", manager.transform).transform;
            manager.panels = Enumerable.Range(0, 5).Select(count =>
            {
                var panel = Add<InfoPanel>("InfoPanel" + count, manager.panelsContainer);
                panel.textTitle = Text("Title", panel.transform);
                panel.needGroup = New("Need", panel.transform);
                panel.textNeed = Text("Label", panel.needGroup.transform);
                panel.needIcons = Enumerable.Range(1, count).Select(i => Icon("Icon" + i, panel.needGroup.transform)).ToArray();
                panel.needValues = Enumerable.Range(1, count).Select(i => Text("Value" + i, panel.needGroup.transform)).ToArray();
                panel.giveGroup = New("Give", panel.transform);
                panel.textGive = Text("Label", panel.giveGroup.transform);
                panel.giveIcons = Icon("Icon", panel.giveGroup.transform);
                panel.giveValues = Text("Value", panel.giveGroup.transform);
                panel.enoughColor = Color.white;
                panel.notEnoughColor = Color.red;
                panel.gameObject.SetActive(false);
                return panel;
            }).ToArray();
        }
    }
}
