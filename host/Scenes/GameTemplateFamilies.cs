// The GameTemplate scene's prefab templates for the map object families beyond the core level: farms, trees, water,
// restorable and multi-step sites, market, altar, portals, cableway, sheep, devocote and the obstacles with a twist,
// with the fireman unit that fetches water, opens ferns and catches sheep.
using System.Collections.Generic;
using System.Linq;
using TimeManagerEngine;
using UnityEngine;
using static Host.Inspector;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Called from LevelObjects after the worker and aristocrat prefabs and before its
        /// upgrade-icon pass, so every House and Devocote template registered here also receives an
        /// UpgradeableBuilding with its icon.
        /// </summary>
        static void LevelObjectFamilies(ObjectsManager manager)
        {
            // Fireman houses and their unit, the mechanic with his bucket, wrench and toolbox.
            foreach (ObjectType type in new[] { ObjectType.Obj_FiremanHouse01, ObjectType.Obj_FiremanHouse02, ObjectType.Obj_FiremanHouse03,
                ObjectType.Obj_WizardHouse01, ObjectType.Obj_WizardHouse02, ObjectType.Obj_WizardHouse03 })
            {
                // Substring(4) drops the first four characters of the enum name, so
                // Obj_FiremanHouse01 becomes the object name FiremanHouse01; four work points uses
                // every entry of MapObject's offset table, which has exactly four.
                var house = Prefab(MapObject<House>(type.ToString().Substring(4), null, 4));
                // The head sprite is chosen by where the type sits in the ObjectType enum relative
                // to Obj_WizardHouse03: types ordered at or before it get the wizard head, the
                // rest the fireman head.
                string head = type <= ObjectType.Obj_WizardHouse03 ? "ico_head_wizard" : "ico_head_fireman";
                // Each house gets three icon children, UnitIcon1 to UnitIcon3, all showing the
                // same head sprite.
                house.iconUnit = Enumerable.Range(1, 3).Select(i => Sprite("UnitIcon" + i, house.transform, head)).ToArray();
                Register(manager, house.gameObject, type);
            }
            // The Wizard unit is stored on the manager as prefab_granny rather than registered
            // under an ObjectType, so it never enters manager.prefabs.
            var granny = Unit<Wizard>("Wizard");
            granny.effect_cast = Particles("Cast", granny.transform);
            granny.castClip = new AnimationClip("cast", 1f);
            manager.prefab_granny = Prefab(granny).gameObject;
            // The tool sprites below hang under the model transform, not the unit root.
            var mechanic = Unit<Fireman>("Fireman");
            mechanic.bucket = Sprite("Bucket", mechanic.modelTransfrom).gameObject;
            mechanic.bucket_idle = Sprite("BucketIdle", mechanic.modelTransfrom).gameObject;
            mechanic.wrench = Sprite("Wrench", mechanic.modelTransfrom).gameObject;
            mechanic.toolbox = Sprite("Toolbox", mechanic.modelTransfrom).gameObject;
            // Each tuple pairs an animator state with the animation events it raises, for example
            // the Work state raising Work and WaterHitFinished.
            mechanic.animator = Animator(mechanic.modelTransfrom, ("Work", new[] { "Work", "WaterHitFinished" }), ("honk", new[] { "HonkOnEnemyDone", "HonkFinished" }));
            // The events fire on the model object, where the animator lives, so this component
            // sits there and points back at the unit through target.
            mechanic.modelTransfrom.gameObject.AddComponent<FiremanAnimationEvents>().target = mechanic;
            manager.prefab_mechanic = Prefab(mechanic).gameObject;

            // Farms: one template for the four crops, with the sprites of each crop's states.
            var farm = Prefab(MapObject<Farm>("Farm", null, 3));
            // The FarmAnim child and an empty atlas are set by field name.
            farm.Set("farmAnim", New("FarmAnim", farm.transform));
            farm.Set("world5Atlas", new tk2dSpriteCollectionData());
            // One FarmSpriteInfo is built per FarmType value, with all four sprite names derived
            // from the enum name: for a value X they are farm_X, farm_X_dry, farm_X_destroyed and
            // farm_X_harvest.
            farm.farmSpritesInfo = System.Enum.GetValues(typeof(FarmType)).Cast<FarmType>().Select(crop => new FarmSpriteInfo
            {
                type = crop, destroyedSpriteName = "farm_" + crop + "_destroyed", drySpritrName = "farm_" + crop + "_dry",
                normalSpriteName = "farm_" + crop, harvestSpriteName = "farm_" + crop + "_harvest"
            }).ToList();
            // The single farm GameObject gets four ObjectPrefab entries, one per farm type;
            // LevelObjects later applies Distinct to the prefabs, so the shared object is handled
            // once.
            Register(manager, farm.gameObject, ObjectType.Obj_Farm01, ObjectType.Obj_Farm02, ObjectType.Obj_Farm03, ObjectType.Obj_Farm04);

            // Water columns and wells: the water point, one more work point, then the queue points.
            var column = Prefab(MapObject<WaterColumn>("WaterColumn", null, 4));
            // WaterEffect is an empty child the column switches on; the bucket is a separate
            // sprite from the fireman's own bucket.
            column.WaterEffect = New("WaterEffect", column.transform);
            column.bucket = Sprite("Bucket", column.transform).gameObject;
            // Columns and wells share one template.
            Register(manager, column.gameObject, ObjectType.Obj_WaterColumn, ObjectType.Obj_Well);

            var deadTree = Prefab(MapObject<DeadTree>("DeadTree", null, 3));
            deadTree.sprite_flowers = Sprite("Flowers", deadTree.transform);
            deadTree.leafParticles = Particles("Leaves", deadTree.transform);
            Register(manager, deadTree.gameObject, ObjectType.Obj_DeadTree);

            var gardenTree = Prefab(MapObject<GardenTree>("GardenTree", null, 3));
            // The bed child starts on the garden_bed_1 sprite.
            gardenTree.bed = Sprite("Bed", gardenTree.transform, "garden_bed_1").gameObject;
            Register(manager, gardenTree.gameObject, ObjectType.Obj_GardenTree);

            // Restorable sites: each shows its broken sprite until a unit restores it.
            var stones = Prefab(MapObject<Stoneheadge>("Stoneheadge", null, 3));
            stones.sparkleParticles = Particles("Sparkles", stones.transform);
            Register(manager, stones.gameObject, ObjectType.Obj_Stoneheadge);
            var magicTree = Prefab(MapObject<MagicTree>("MagicTree", null, 3));
            magicTree.m_Animator = Anim("Seed", magicTree.transform, "take_seed");
            Register(manager, magicTree.gameObject, ObjectType.Obj_MagicTree);
            var hives = Prefab(MapObject<Beehives>("Beehives", null, 3));
            hives.bees = New("Bees", hives.transform);
            // The bee child starts inactive and is switched on by the beehives.
            hives.bees.SetActive(false);
            // The broken state is kept as its MeshRenderer, the restored state as a whole
            // GameObject.
            hives.brokenObject = Sprite("Broken", hives.transform).GetComponent<MeshRenderer>();
            hives.restoreObject = Sprite("Restored", hives.transform).gameObject;
            Register(manager, hives.gameObject, ObjectType.Obj_Behives);
            // Zero work points leaves the work point list empty, so no unit has a place to stand
            // at the swarm.
            var bees = Prefab(MapObject<Bees>("Bees", null, 0));
            bees.bees = New("Swarm", bees.transform);
            // The particles are parented to the Swarm child, so deactivating that child also hides
            // them.
            bees.beesParticles = Particles("Particles", bees.bees.transform);
            Register(manager, bees.gameObject, ObjectType.Obst_Bees);
            var net = Prefab(MapObject<FishNet>("FishNet", null, 3));
            net.Set("ceCollection", new tk2dSpriteCollectionData());
            // One fish net template serves the fish net and both flower bed types.
            Register(manager, net.gameObject, ObjectType.Obj_FishNet, ObjectType.Obj_flower_bed, ObjectType.Obj_flower_dry_bed);
            var tower = Prefab(MapObject<Tower>("Tower", null, 3));
            tower.Set("signal", New("SignalFire", tower.transform));
            // The signal child is reached again by name, because it was stored through Set and not
            // kept in a local; it starts hidden.
            tower.transform.Find("SignalFire").gameObject.SetActive(false);
            Register(manager, tower.gameObject, ObjectType.Obj_Tower);
            // The wharf needs nothing beyond the base map object.
            Register(manager, Prefab(MapObject<Wharf>("Wharf", null, 3)).gameObject, ObjectType.Obj_Wharf);
            var statue = Prefab(MapObject<Statue>("Statue", null, 3));
            statue.signal = New("Shine", statue.transform);
            // The shine starts hidden.
            statue.signal.SetActive(false);
            Register(manager, statue.gameObject, ObjectType.Obj_Statue);
            var castle = Prefab(MapObject<Castle>("Castle", null, 3));
            castle.m_Particles = Particles("Particles", castle.transform).gameObject;
            // The castle's particles start inactive.
            castle.m_Particles.SetActive(false);
            Register(manager, castle.gameObject, ObjectType.Obj_Castle);

            // The market with its trade panel, and the altar that produces by itself once restored.
            var hall = Prefab(MapObject<Hall>("Hall", null, 3));
            hall.tradePanel = New("TradePanel", hall.transform);
            hall.lbl_title = Text("Title", hall.tradePanel.transform);
            hall.icon_from = Icon("From", hall.tradePanel.transform);
            hall.lbl_from = Text("FromValue", hall.tradePanel.transform);
            hall.icon_to = Icon("To", hall.tradePanel.transform);
            hall.lbl_to = Text("ToValue", hall.tradePanel.transform);
            // The trade panel and its labels stay hidden until the hall shows a trade.
            hall.tradePanel.SetActive(false);
            hall.lights = new List<GameObject> { New("Light", hall.transform) };
            // Labels use enoughColor (white) and notEnoughColor (red).
            hall.enoughColor = Color.white;
            hall.notEnoughColor = Color.red;
            Register(manager, hall.gameObject, ObjectType.Obj_Hall);
            var altar = Prefab(MapObject<Altar>("Altar", null, 3));
            altar.m_HumoristIcon = Sprite("HumoristIcon", altar.transform, "ico_head_humorist").gameObject;
            altar.m_ActiveHumoristIcon = Sprite("ActiveHumoristIcon", altar.transform, "ico_humorist_active").gameObject;
            altar.m_ActiveHumoristIcon.SetActive(false);
            Register(manager, altar.gameObject, ObjectType.Obj_Altar);
            // Stone and gem resources are plain obstacles, like the core resources in
            // LevelObjects.
            Register(manager, Prefab(MapObject<Obstacle>("Stone", null, 3)).gameObject, ObjectType.Res_Stone);
            Register(manager, Prefab(MapObject<Obstacle>("Gem", null, 3)).gameObject, ObjectType.Res_Gem);

            // Multi-step sites: the sprite named here takes "_state_N" at each step.
            void Site<T>(ObjectType type, string sprite) where T : GnomesGarden.Objects.MapObjects.HighGradableObject
            {
                // The object is named after its class, for example BigPortal, and gets four work
                // points.
                var site = Prefab(MapObject<T>(typeof(T).Name, null, 4));
                // Sets the base sprite name on the template's own atlas.
                site.spriteObject.SetSprite(site.objectsAtlas, sprite);
                Register(manager, site.gameObject, type);
            }
            Site<GnomesGarden.Objects.MapObjects.BigPortal>(ObjectType.Obj_big_portal, "big_portal");
            Site<GnomesGarden.Objects.MapObjects.GrandmaHouse>(ObjectType.Obj_grandma_house, "grandma_house");
            Site<GnomesGarden.Objects.MapObjects.MushroomHouse>(ObjectType.Obj_mushroom_house, "mushroom_house");
            Site<GnomesGarden.Objects.MapObjects.FinalHouse>(ObjectType.Obj_final_house, "final_house");
            Site<GnomesGarden.Objects.MapObjects.FinalStatue>(ObjectType.Obj_final_statue, "final_statue");
            Site<GnomesGarden.Objects.MapObjects.FlowerMulti>(ObjectType.Obj_flower_multi, "flower_multi");
            Site<GnomesGarden.Objects.MapObjects.Shop>(ObjectType.Obj_shop, "shop");
            Site<GnomesGarden.Objects.MapObjects.Swan>(ObjectType.Obj_swan, "swan");
            Site<GnomesGarden.Objects.MapObjects.Snow>(ObjectType.Obj_snow, "snow");

            // Portals of a pair (the same additionalInfo_2) and cableway stations of a pair (the same additionalInfo_1).
            var portal = Prefab(MapObject<Portal>("Portal", null, 3));
            // The Disabled child is set by field name and shown while the portal is unusable.
            portal.Set("disabled", New("Disabled", portal.transform));
            // Both portal types share one template.
            Register(manager, portal.gameObject, ObjectType.Obj_Portal01, ObjectType.Obj_Portal02);
            var station = Prefab(MapObject<Cableway>("Cableway", null, 3));
            station.StationVisual = Sprite("Station", station.transform).GetComponent<MeshRenderer>();
            station.Cabin = Sprite("Cabin", station.transform).gameObject;
            // The cabin starts hidden.
            station.Cabin.SetActive(false);
            // The field keeps its name as declared, while the child is called Repaired.
            station.Repeared = New("Repaired", station.transform);
            station.Repeared.SetActive(false);
            // The rope is drawn by a LineRenderer between the anchor transforms below.
            station.Rope = Add<LineRenderer>("Rope", station.transform);
            // The four anchors are empty children left at the station's local origin.
            station.LeftStationRopeStart = New("RopeStart", station.transform).transform;
            station.RightStationRopeFinish = New("RopeFinish", station.transform).transform;
            station.CabinLeftStation = New("CabinLeft", station.transform).transform;
            station.CabinRightStation = New("CabinRight", station.transform).transform;
            station.Door = Add<tk2dSpriteAnimator>("Door", station.transform);
            // The door library holds a single clip, DoorOpenClose, whose Once wrap mode plays it a
            // single time and stops.
            station.Door.Library = new tk2dSpriteAnimation { clips = new[] { new tk2dSpriteAnimationClip { name = "DoorOpenClose", wrapMode = tk2dSpriteAnimationClip.WrapMode.Once } } };
            station.sparkleParticles = Particles("Sparkles", station.transform);
            Register(manager, station.gameObject, ObjectType.Obj_Cableway);

            // The sheepfold (broken 01, restored 02), the sheep that a fireman catches, and the sheep that then walks to the fold.
            foreach (ObjectType type in new[] { ObjectType.Obj_Sheepfold01, ObjectType.Obj_Sheepfold02 })
            {
                // The fold is created before Prefab is applied, so it can be adjusted first.
                var fold = MapObject<Assets.Scripts.Objects.MapObjects.Sheepfold>(type.ToString().Substring(4), null, 3);
                // Takes the template out of manager.sheepFolds; List.Remove simply returns false
                // when it is not listed.
                manager.sheepFolds.Remove(fold);
                // The sprite name is the lowercased object name, so Obj_Sheepfold02 becomes
                // sheepfold02.
                fold.spriteObject.SetSprite(fold.objectsAtlas, type.ToString().Substring(4).ToLower());
                Register(manager, Prefab(fold).gameObject, type);
            }
            // The walking sheep is built with Add rather than MapObject, so it has no sprite
            // object, collider, click item or work points; it is never registered and is reached
            // only through sheep.sheep.
            var walkingSheep = Prefab(Add<Assets.Scripts.Objects.MapObjects.Sheep>("Sheep"));
            walkingSheep.modelTransfrom = Sprite("Model", walkingSheep.transform, "sheep").transform;
            walkingSheep.modelShadow = Sprite("Shadow", walkingSheep.transform).gameObject;
            // The walking sheep reports the same Obj_Sheep type as the obstacle it comes from.
            walkingSheep.Set("objectType", ObjectType.Obj_Sheep);
            var sheep = Prefab(MapObject<Assets.Scripts.Objects.MapObjects.SheepObstacle>("SheepObstacle", null, 3));
            sheep.spriteObject.SetSprite(sheep.objectsAtlas, "sheep");
            sheep.sheep = walkingSheep;
            sheep.Set("infoPanel", New("InfoPanel", sheep.transform));
            Register(manager, sheep.gameObject, ObjectType.Obj_Sheep);

            // Devocote tiers, each with the sprite of its variant (additionalInfo_1).
            for (int tier = 1; tier <= 3; tier++)
            {
                // Tiers 1 to 3 produce the objects Devocote01, Devocote02 and Devocote03.
                var devocote = Prefab(MapObject<Assets.Scripts.Objects.MapObjects.Devocote>("Devocote0" + tier, null, 3));
                devocote.Set("pigeons", New("Pigeons", devocote.transform));
                // Each tier lists a single sprite entry, for devocoteType 0, named devocote_0 plus
                // the tier, for example devocote_02.
                devocote.devocoteSprites = new List<Assets.Scripts.Objects.MapObjects.DevocoteSpriteInfo>
                {
                    new Assets.Scripts.Objects.MapObjects.DevocoteSpriteInfo { devocoteType = 0, spriteName = "devocote_0" + tier }
                };
                // The type is offset from Obj_devocote01 by tier minus one; for tier 3 that is two
                // enum values past Obj_devocote01.
                Register(manager, devocote.gameObject, ObjectType.Obj_devocote01 + tier - 1);
            }

            // Obstacles with a twist: the fern a fireman opens, the waterlily with its kraken, the two-pass obstacle and
            // the obstacle that comes back elsewhere.
            var fern = Prefab(MapObject<Obstacle>("Fern", null, 3, boxCollider: false));
            // The box collider was switched off above, and a MeshCollider takes its place.
            fern.gameObject.AddComponent<MeshCollider>();
            fern.renderer_pathBlocker = Sprite("PathBlocker", fern.transform).GetComponent<MeshRenderer>();
            // The path blocker starts hidden.
            fern.renderer_pathBlocker.gameObject.SetActive(false);
            Register(manager, fern.gameObject, ObjectType.Obst_Fern01);
            // The fern model is a bare object stored as manager.prefab_fern, not a map object, so
            // it is never registered.
            var fernModel = Prefab(New("FernModel"));
            fernModel.AddComponent<Animator>();
            // The particle child is only attached to the model; nothing keeps a reference to it.
            Particles("IdleParticles", fernModel.transform);
            manager.prefab_fern = fernModel;
            // With a null parent the kraken sprite is a root object, stored on the manager as
            // prefab_kraken.
            manager.prefab_kraken = Prefab(Sprite("Kraken", null, "kraken")).gameObject;
            var lily = Prefab(MapObject<Obstacle>("Waterlily", null, 3));
            Register(manager, lily.gameObject, ObjectType.Obst_Waterlily);
            var twoPass = Prefab(MapObject<Obstacle>("MultiStage", null, 3));
            // The two-pass obstacle starts on the obst_multi_stage sprite.
            twoPass.spriteObject.SetSprite(twoPass.objectsAtlas, "obst_multi_stage");
            Register(manager, twoPass.gameObject, ObjectType.Obst_multi_stage);
            var movable = Prefab(MapObject<Assets.Scripts.Objects.MapObjects.MovableObstacle>("MovableObstacle", null, 3));
            // GetComponent<Collider> finds the BoxCollider that MapObject added.
            movable.Set("collider", movable.GetComponent<Collider>());
            // The animator is added here, since MapObject adds none.
            movable.Set("animator", movable.gameObject.AddComponent<Animator>());
            Register(manager, movable.gameObject, ObjectType.Obst_MovableObst);
        }
    }
}
