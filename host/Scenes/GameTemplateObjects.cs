// The GameTemplate scene's map object and unit prefabs: one template per object type that the shipped levels use,
// each with its sprite, its click item, its collider and the work points where units stand to work on it.
using System.Collections.Generic;
using System.Linq;
using TimeManagerEngine;
using UnityEngine;
using static Host.Inspector;

namespace Host
{
    public static partial class Scenes
    {
        static void LevelObjects(ObjectsManager manager)
        {
            foreach (ObjectType type in new[] { ObjectType.Obj_House01, ObjectType.Obj_House02, ObjectType.Obj_House03 })
            {
                var house = Prefab(MapObject<House>(type.ToString().Substring(4), null, 4));
                house.iconUnit = Enumerable.Range(1, 3).Select(i => Sprite("UnitIcon" + i, house.transform, "ico_head_builder")).ToArray();
                Register(manager, house.gameObject, type);
            }
            var humorists = Prefab(MapObject<House>("HumoristHouse01", null, 4));
            humorists.iconUnit = Enumerable.Range(1, 3).Select(i => Sprite("UnitIcon" + i, humorists.transform, "ico_head_humorist")).ToArray();
            Register(manager, humorists.gameObject, ObjectType.Obj_HumoristHouse01);

            var place = Prefab(MapObject<BuildingArea>("BuildingPlace", null, 3));
            place.icon = Sprite("Icon", place.transform);
            place.WorldSprites = Enumerable.Range(1, 5).Select(world => new WorldSprite { collection = place.objectsAtlas, worldId = world }).ToList();
            Register(manager, place.gameObject, ObjectType.Obj_BuildingPlace);

            var mill = Prefab(MapObject<ProductionBuilding>("Mill01", null, 3));
            mill.product_type = ResourceType.Res_Food;
            mill.m_HumoristIcon = Sprite("HumoristIcon", mill.transform, "ico_head_humorist").gameObject;
            mill.m_ActiveHumoristIcon = Sprite("ActiveHumoristIcon", mill.transform, "ico_humorist_active").gameObject;
            mill.m_ActiveHumoristIcon.SetActive(false);
            Register(manager, mill.gameObject, ObjectType.Obj_Mill01);

            Register(manager, Prefab(MapObject<Obstacle>("Stone01", null, 3)).gameObject, ObjectType.Obst_Stone01);
            Register(manager, Prefab(MapObject<Obstacle>("Bridge01", null, 3)).gameObject, ObjectType.Obst_Bridge01);
            Register(manager, Prefab(MapObject<Obstacle>("Food", null, 3)).gameObject, ObjectType.Res_Food);
            Register(manager, Prefab(MapObject<Obstacle>("Wood", null, 3)).gameObject, ObjectType.Res_Wood);
            Register(manager, Prefab(MapObject<Obstacle>("Coins", null, 3)).gameObject, ObjectType.Res_Coins);

            manager.prefab_worker = Prefab(Worker("Worker")).gameObject;
            manager.prefab_worker_girl = Prefab(Worker("WorkerGirl")).gameObject;
            manager.prefab_worker_guy = Prefab(Worker("WorkerGuy")).gameObject;
            var aristocrat = Prefab(Unit<Humorist>("Aristocrat"));
            aristocrat.isAristocrat = true;
            // The box that gives a production building its humorist while he stands in it.
            var humoristCollider = Add<HumoristCollider>("HumoristCollider", aristocrat.transform);
            humoristCollider.m_UnitReference = aristocrat;
            var trigger = humoristCollider.gameObject.AddComponent<BoxCollider>();
            trigger.size = new Vector3(20, 20, 10);
            trigger.isTrigger = true;
            manager.prefab_aristocrat = aristocrat.gameObject;
            LevelObjectFamilies(manager);

            // The buildings that upgrade to a next tier carry the icon that tells whether the upgrade's resources are at hand.
            foreach (GameObject building in manager.prefabs.Select(p => p.prefab).Distinct()
                .Where(p => p.GetComponent<House>() || p.GetComponent<ProductionBuilding>() || p.GetComponent<Assets.Scripts.Objects.MapObjects.Devocote>()))
                building.AddComponent<UpgradeableBuilding>().Set("upgradeableIcon", Sprite("UpgradeIcon", building.transform));
        }

        /// Lists a prefab for the object types it stands for, as the Inspector fills ObjectsManager.prefabs.
        static void Register(ObjectsManager manager, GameObject prefab, params ObjectType[] types)
        {
            foreach (ObjectType type in types)
                manager.prefabs.Add(new ObjectsManager.ObjectPrefab { type = type, prefab = prefab });
        }

        /// A map object template: its sprite and click item on the root, a box collider (unless the caller gives it its own
        /// or none), and work points around it.
        static T MapObject<T>(string name, Transform parent, int workPoints, bool boxCollider = true) where T : BaseMapObject
        {
            var obj = Add<T>(name, parent);
            obj.spriteObject = obj.gameObject.AddComponent<tk2dSprite>();
            obj.gameObject.AddComponent<MeshRenderer>();
            if (boxCollider) obj.gameObject.AddComponent<BoxCollider>().size = new Vector3(80, 80, 10);
            obj.uiItem = obj.gameObject.AddComponent<tk2dUIItem>();
            obj.objectsAtlas = new tk2dSpriteCollectionData();
            obj.workPoints = new List<WorkPoint>();
            Vector3[] offsets = { new Vector3(-40, -10, 0), new Vector3(40, -10, 0), new Vector3(0, -30, 0), new Vector3(0, 30, 0) };
            for (int i = 0; i < workPoints; i++)
            {
                var point = New("WorkPoint" + (i + 1), obj.transform).transform;
                point.localPosition = offsets[i];
                obj.workPoints.Add(new WorkPoint { visualPoint = point });
            }
            return obj;
        }

        /// A unit template: its model and shadow; it starts hidden at home.
        static T Unit<T>(string name) where T : Unit
        {
            var unit = Add<T>(name);
            unit.modelTransfrom = Sprite("Model", unit.transform).transform;
            unit.modelShadow = Sprite("Shadow", unit.transform).gameObject;
            unit.gameObject.AddComponent<BoxCollider>().size = new Vector3(20, 20, 10);
            return unit;
        }

        /// A worker with its tools and the icon of the resource it carries home.
        static Worker Worker(string name)
        {
            var worker = Unit<Worker>(name);
            worker.pick = Sprite("Pick", worker.modelTransfrom).gameObject;
            worker.hammer = Sprite("Hammer", worker.modelTransfrom).gameObject;
            worker.axe = Sprite("Axe", worker.modelTransfrom).gameObject;
            worker.pickEffectTransform = worker.pick.transform;
            worker.hummerEffectTransform = worker.hammer.transform;
            worker.axeEffectTransform = worker.axe.transform;
            worker.ico_res = Sprite("ResourceIcon", worker.transform);
            worker.ico_res.Collection = new tk2dSpriteCollectionData();
            worker.animator = Animator(worker.modelTransfrom, ("Pick", new[] { "Spawn_PickEffect", "Spawn_TakeEffect" }),
                ("Work", new[] { "Spawn_AxeEffect" }), ("WorkHammer", new[] { "Spawn_HummerEffect" }));
            worker.modelTransfrom.gameObject.AddComponent<WorkerAnimationEvents>().target = worker;
            return worker;
        }
    }
}
