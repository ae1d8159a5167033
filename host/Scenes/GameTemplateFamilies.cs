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
        static void LevelObjectFamilies(ObjectsManager manager)
        {
            void Register(GameObject prefab, params ObjectType[] types)
            {
                foreach (ObjectType type in types)
                    manager.prefabs.Add(new ObjectsManager.ObjectPrefab { type = type, prefab = prefab });
            }

            // Fireman houses and their unit, the mechanic with his bucket, wrench and toolbox.
            foreach (ObjectType type in new[] { ObjectType.Obj_FiremanHouse01, ObjectType.Obj_FiremanHouse02 })
            {
                var house = Prefab(MapObject<House>(type.ToString().Substring(4), null, 4));
                house.iconUnit = Enumerable.Range(1, 3).Select(i => Sprite("UnitIcon" + i, house.transform, "ico_head_fireman")).ToArray();
                Register(house.gameObject, type);
            }
            var mechanic = Unit<Fireman>("Fireman");
            mechanic.bucket = Sprite("Bucket", mechanic.modelTransfrom).gameObject;
            mechanic.bucket_idle = Sprite("BucketIdle", mechanic.modelTransfrom).gameObject;
            mechanic.wrench = Sprite("Wrench", mechanic.modelTransfrom).gameObject;
            mechanic.toolbox = Sprite("Toolbox", mechanic.modelTransfrom).gameObject;
            manager.prefab_mechanic = Prefab(mechanic).gameObject;

            // Farms: one template for the four crops, with the sprites of each crop's states.
            var farm = Prefab(MapObject<Farm>("Farm", null, 3));
            farm.Set("farmAnim", New("FarmAnim", farm.transform));
            farm.Set("world5Atlas", new tk2dSpriteCollectionData());
            farm.farmSpritesInfo = System.Enum.GetValues(typeof(FarmType)).Cast<FarmType>().Select(crop => new FarmSpriteInfo
            {
                type = crop, destroyedSpriteName = "farm_" + crop + "_destroyed", drySpritrName = "farm_" + crop + "_dry",
                normalSpriteName = "farm_" + crop, harvestSpriteName = "farm_" + crop + "_harvest"
            }).ToList();
            Register(farm.gameObject, ObjectType.Obj_Farm01, ObjectType.Obj_Farm02, ObjectType.Obj_Farm03, ObjectType.Obj_Farm04);

            // Water columns and wells: the water point, one more work point, then the queue points.
            var column = Prefab(MapObject<WaterColumn>("WaterColumn", null, 4));
            column.WaterEffect = New("WaterEffect", column.transform);
            column.bucket = Sprite("Bucket", column.transform).gameObject;
            Register(column.gameObject, ObjectType.Obj_WaterColumn, ObjectType.Obj_Well);

            var deadTree = Prefab(MapObject<DeadTree>("DeadTree", null, 3));
            deadTree.sprite_flowers = Sprite("Flowers", deadTree.transform);
            deadTree.leafParticles = Particles("Leaves", deadTree.transform);
            Register(deadTree.gameObject, ObjectType.Obj_DeadTree);

            var gardenTree = Prefab(MapObject<GardenTree>("GardenTree", null, 3));
            gardenTree.bed = Sprite("Bed", gardenTree.transform, "garden_bed_1").gameObject;
            Register(gardenTree.gameObject, ObjectType.Obj_GardenTree);
        }
    }
}
