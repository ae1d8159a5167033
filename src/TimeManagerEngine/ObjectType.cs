/*
 * Identifies every kind of map object: buildings with their levels, obstacles, enemies, resource
 * pickups and special sites. Explicit values are scattered through the list, so declaration order
 * does not match numeric order. A member without an assignment takes the previous member's value
 * plus one.
 */
namespace TimeManagerEngine
{
    public enum ObjectType
    {
        Obj_None,
        Obj_BuildingPlace,
        /// <summary>
        /// From Obj_Hall = 2 the houses and production buildings run consecutively to Obj_Mine03 =
        /// 23.
        /// </summary>
        Obj_Hall = 2,
        Obj_House01,
        Obj_House02,
        Obj_House03,
        Obj_WizardHouse01,
        Obj_WizardHouse02,
        Obj_WizardHouse03,
        Obj_FiremanHouse01,
        Obj_FiremanHouse02,
        Obj_FiremanHouse03,
        Obj_Mill01,
        Obj_Mill02,
        Obj_Mill03,
        Obj_Sawmill01,
        Obj_Sawmill02,
        Obj_Sawmill03,
        Obj_Quarry01,
        Obj_Quarry02,
        Obj_Quarry03,
        Obj_Mine01,
        Obj_Mine02,
        Obj_Mine03,
        Obj_Farm01 = 43,
        Obj_Farm02,
        Obj_Farm03,
        Obj_Farm04,
        Obj_DeadTree,
        Obj_GardenTree,
        Obj_Stoneheadge,
        Obj_WaterColumn,
        Obj_MagicTree,
        Obj_Behives,
        Obst_Bees = 53,
        Obj_FishNet = 56,
        Obj_Tower = 58,
        Obj_Wharf,
        Obj_LeavesEffect = 61,
        Obj_Altar,

        /// <summary>
        /// The obstacle block fills 24 to 38, below the farm block at 43, even though it is
        /// declared later.
        /// </summary>
        Obst_Stone01 = 24,
        Obst_Stone02,
        Obst_Stone03,
        Obst_Wood01,
        Obst_Wood02,
        Obst_Wood03 = 29,
        Obst_Swamp01,
        Obst_Swamp02,
        Obst_Swamp03,
        Obst_Pit01 = 33,
        Obst_Pit02,
        Obst_Pit03,
        Obst_Bridge01,
        Obst_Bridge02,
        Obst_Bridge03,
        Obst_Bridge04 = 55,
        Obst_Waterlily = 60,
        kObject_Enemy_Gremlin = 54,
        Obst_Slepyhead = 57,
        /// <summary>
        /// Res_Food to Res_Gem are 39 to 42 here, while ResourceType gives the same names 0 to 3,
        /// so an integer of one enum does not carry over to the other.
        /// </summary>
        Res_Food = 39,
        Res_Wood ,
        Res_Stone ,
        Res_Gem,
        Obst_Wood04 = 99,

        Res_Coins = 96,

        Obj_Statue = 67,
        Obst_Troll,
        Obj_Cableway,
        Obj_HumoristHouse01,
        Obj_HumoristHouse02,
        Obj_HumoristHouse03,
        kObject_Enemy_Chest,
        Obj_Castle,
        Obst_Fern01,
        Obj_devocote01,
        Obj_devocote02,
        Obj_devocote03,
        Obj_Sheepfold01,
        Obj_Sheepfold02,
        Obj_Sheep,
        Obst_MovableObst,
        Obj_Portal01 = 83,
        Obj_Portal02,
        Obj_Well,
        Obj_Hidden,
        Obj_big_portal,
        Obj_grandma_house,
        Obj_mushroom_house,
        Obj_final_house,
        Obj_flower_altar,
        Obst_multi_stage,
        Obj_flower_bed,
        Obj_flower_dry_bed,
        Obj_flower_multi,
        Obj_final_statue =  97,
        Obj_shop =  98,
        Obj_swan = 100,
        Obj_snow,
        /// <summary>
        /// kObject_Max is 102, one past Obj_snow. Values 63 to 66 are unassigned, so it is a bound,
        /// not a member count.
        /// </summary>
        kObject_Max
    };
}
