// The GameTemplate scene's extras: the boosts panel, the enemy prefabs of the enemy manager, the hidden objects,
// the achievement popup and the in-level tutorial templates of the tutorials manager.
using System.Collections.Generic;
using System.Linq;
using TimeManagerEngine;
using UnityEngine;
using static Host.Inspector;

namespace Host
{
    public static partial class Scenes
    {
        static void LevelExtras()
        {
            Transform gui = Object.FindObjectOfType<GameGUIManager>().transform;
            BoostsPanel(gui);
            Enemies(Object.FindObjectOfType<EnemyManager>(), Object.FindObjectOfType<ObjectsManager>());
            Object.FindObjectOfType<AchievementManager>().panel = AchievementPopup(gui);
            HiddenObjects(Object.FindObjectOfType<ObjectsManager>());
            Tutorials(Object.FindObjectOfType<TutorialsManager>());
        }

        /// The popup that shows a trophy just earned: the trophy's icon (earned sprites from the trophy atlas), its show and
        /// hide clips, and the description panel that it waits for.
        static GameAchievementPanel AchievementPopup(Transform gui)
        {
            var names = (Dictionary<AchievementType, string>)typeof(AchievementElement)
                .GetField("spritesnNames", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
            var popup = Add<GameAchievementPanel>("GameAchievementPanel", gui);
            popup.anim = Anim("Anim", popup.transform, "game_achievement_show", "game_achievement_hide");
            popup.trophieIcon = Add<AchievementElement>("Trophy", popup.transform);
            popup.trophieIcon.trophieAtlas = new tk2dSpriteCollectionData
            {
                name = "TrophiesAtlas",
                spriteDefinitions = names.Values.SelectMany(n => new[] { n, n + "_dis" }).Select(n => new tk2dSpriteDefinition { name = n }).ToArray(),
            };
            popup.trophieIcon.trophieSprite = popup.trophieIcon.gameObject.AddComponent<tk2dSprite>();
            var description = Add<AchievementDescription>("AchievementDescription", popup.transform);
            description.panel = New("Panel", description.transform);
            description.panel.SetActive(false);
            return popup;
        }

        /// An animator on the model with one clip per state; each clip fires the named animation events at its end.
        static Animator Animator(Transform model, params (string clip, string[] events)[] states)
        {
            var animator = model.gameObject.AddComponent<Animator>();
            foreach (var (clip, events) in states)
                animator.clips.Add(new AnimationClip(clip, 0.5f) { events = events.Select(e => new AnimationEvent { functionName = e, time = 0.5f }).ToArray() });
            return animator;
        }

        /// The gremlin and the chest that the enemy manager brings, the wizard (granny) who drives
        /// enemies off, and the 2D trigger boxes of the resource piles that a gremlin picks up as it passes.
        static void Enemies(EnemyManager enemies, ObjectsManager objects)
        {
            var gremlin = Prefab(Add<Gremlin>("Gremlin"));
            Moveable(gremlin, 40);
            gremlin.gameObject.AddComponent<AudioSource>();
            gremlin.m_ResourceIcon = Sprite("ResourceIcon", gremlin.transform);
            gremlin.m_ResourceIcon.Collection = new tk2dSpriteCollectionData();
            gremlin.aCollider = Add<GremlinCollider>("Collider", gremlin.transform);
            gremlin.aCollider.m_TargetUnit = gremlin;
            gremlin.aCollider.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(60, 60);
            gremlin.animator = Animator(gremlin.modelTransfrom, ("Run", new string[0]), ("Idle", new string[0]),
                ("PickUp", new[] { "PickUpResource" }), ("ReturnToSpawn", new string[0]));
            gremlin.modelTransfrom.gameObject.AddComponent<GremlinAnimationEvents>().m_TargetUnit = gremlin;
            enemies.Set("prefab_gremlin", gremlin);

            var chest = Prefab(Add<Chest>("Chest"));
            Moveable(chest, 60);
            chest.gameObject.AddComponent<AudioSource>();
            chest.animator = Animator(chest.modelTransfrom, ("idle", new string[0]), ("Dead", new[] { "DeadEvent" }));
            chest.modelTransfrom.gameObject.AddComponent<ChestAnimationEvents>().Set("m_Target", chest);
            enemies.Set("prefab_chest", chest);

            var granny = Prefab(Unit<Wizard>("Granny"));
            granny.effect_cast = Particles("CastEffect", granny.transform);
            granny.castClip = new AnimationClip("druidCast", 0.5f);
            granny.animator = Animator(granny.modelTransfrom, ("cast", new[] { "SpawnCastEffect", "HonkOnEnemyDone", "HonkFinished" }));
            granny.modelTransfrom.gameObject.AddComponent<WizardAnimationEvents>().target = granny;
            objects.prefab_granny = granny.gameObject;

            var troll = Prefab(MapObject<Troll>("Troll", null, 3));
            troll.animator = troll.gameObject.AddComponent<tk2dSpriteAnimator>();
            troll.Set("render", troll.GetComponent<MeshRenderer>());
            Register(objects, troll.gameObject, ObjectType.Obst_Troll);
            var sleepyhead = Prefab(MapObject<Sleepyhead>("Sleepyhead", null, 3));
            sleepyhead.modelPivot = New("Model", sleepyhead.transform).transform;
            sleepyhead.animator = new List<Animator> { Animator(sleepyhead.modelPivot, ("sleep", new string[0]), ("sleepDead", new string[0])) };
            sleepyhead.renderer_pathBlocker = Sprite("PathBlocker", sleepyhead.transform).GetComponent<MeshRenderer>();
            Register(objects, sleepyhead.gameObject, ObjectType.Obst_Slepyhead);

            foreach (var prefab in objects.prefabs.Where(p => p.type.ToString().StartsWith("Res_")))
                if (prefab.prefab.GetComponent<BoxCollider2D>() == null) prefab.prefab.AddComponent<BoxCollider2D>().size = new Vector2(60, 60);
        }

        /// Where the boosts panel shows its i-th boost.
        static Vector3 BoostPosition(int i)
        {
            return new Vector3(400f + 100f * i, -320f, 0f);
        }

        /// A walking enemy: its model, shadow and, on a child that the enemy hides as it leaves, its click item with its collider.
        static void Moveable(BaseMoveableObject enemy, float size)
        {
            enemy.modelTransfrom = Sprite("Model", enemy.transform).transform;
            enemy.modelShadow = Sprite("Shadow", enemy.transform).gameObject;
            enemy.uiItem = Add<tk2dUIItem>("Click", enemy.transform);
            enemy.uiItem.gameObject.AddComponent<BoxCollider>().size = new Vector3(size, size, 10);
        }

        /// The boosts panel: one item per boost type, each a button with its cooldown fill and its work-time bar.
        static void BoostsPanel(Transform gui)
        {
            var panel = Add<BoostsPanel>("BoostsPanel", gui);
            var items = new List<UIBoostItem>();
            var types = new[] { BoostsManager.BoostType.FreezeTime, BoostsManager.BoostType.MovementSpeed, BoostsManager.BoostType.WorkSpeed };
            for (int i = 0; i < types.Length; i++)
            {
                var type = types[i];
                var item = Add<UIBoostItem>("Boost" + type, panel.transform);
                item.boostType = type;
                item.transform.localPosition = BoostPosition(i);
                Button("Button", item.transform, item, "OnClick").gameObject.AddComponent<BoxCollider>().size = new Vector3(80, 80, 1);
                var fillGo = New("Fill", item.transform);
                fillGo.AddComponent<MeshRenderer>();
                fillGo.AddComponent<MeshFilter>();
                item.sprites_foreground = fillGo.AddComponent<tk2dFilledSprite>();
                item.sprites_foreground.fillDirection = tk2dFilledSprite.FillDirection.Vertical;
                item.sprites_foreground.Collection = new tk2dSpriteCollectionData { spriteDefinitions = new[] { new tk2dSpriteDefinition { name = "boost_" + type } } };
                item.sprite_background = Sprite("Background", item.transform, "boost_" + type + "_off");
                item.sprite_active = Sprite("Active", item.transform, "boost_" + type + "_on");
                item.workTimeProgressBar = Add<tk2dUIProgressBar>("WorkTime", item.transform);
                item.sprite_coolDownLine = Sprite("CoolDownLine", item.transform, "boost_cooldown_line");
                item.coolDownLine = item.sprite_coolDownLine.gameObject;
                item.diameter = 1f;
                items.Add(item);
            }
            panel.Set("boostItems", items);
        }
    }
}
