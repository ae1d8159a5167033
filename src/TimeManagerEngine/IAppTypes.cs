/*
 * Enumerations for level kinds, actions on objects, resources and obstacles, text truncation
 * styles, and task kinds. TaskType mixes implicit and explicit values, including negative ones, so
 * its numbers must be read from the assignments rather than the declaration order.
 */
using UnityEngine;
using TimeManagerEngine;

namespace TimeManagerEngine
{
    /// <summary>
    /// None is 0, so an unassigned level kind reads as None rather than Standart.
    /// </summary>
    public enum TypeLevels
    {
        None,
        Standart,
        Bonus,
        Collector
    }

    public enum ActionType
    {
        Act_None,
        Act_Obj_Build,
        Act_Obj_Upgrade,
        Act_Obj_Work,
        Act_Obj_Shower,
        Act_Obj_Demolish,
        Act_Res_Take,
        Act_Obst_Remove,
        Act_Res_Product,
        Act_Obj_SpeedUpProduction,
        Act_Movable_Catch,
        /// <summary>
        /// Act_MaxIndex is 11, the number of action kinds including Act_None.
        /// </summary>
        Act_MaxIndex
    };

    public enum tk2dTrancateStyle
    {
        kNone,
        kTrancateLeft,
        kTrancateCenter,
        kTrancateRight
    }
    public enum TaskType
    {
        NONE,
        gather_food,	//1
        gather_wood,
        gather_stone,
        gather_gem,
        /// <summary>
        /// gather_coins is pinned to 78, and the next line resets the count to 5, so building tasks
        /// resume right after gather_gem = 4.
        /// </summary>
        gather_coins = 78,
        build_worker_house01 = 5,//5
        build_worker_house02,
        build_worker_house03,
        build_wizard_house01,
        build_wizard_house02,
        build_wizard_house03,//10
        build_fireman_house01,
        build_fireman_house02,
        build_fireman_house03,
        build_mill01,	
        build_mill02,//15
        build_mill03,
        build_sawmill01,
        build_sawmill02,
        build_sawmill03,
        build_quarry01,//20
        build_quarry02,
        build_quarry03,
        build_mine01,
        build_mine02,
        build_mine03,//25
        remove_stone,
        remove_wood,
        remove_swamp,
        remove_pit,
        build_bridge,//30
        move_big_stone,
        take_seed,
        restore_beehive,
        enable_portal,
        restore_wharf,//35
        feed_fire,

        plant_tree,

        /// <summary>
        /// plant_tree above is 37. These seven take -1 to -7, so they share no value with any
        /// positive task.
        /// </summary>
        plant_tree01 = -1,
        plant_tree02 = -2,
        plant_tree03 = -3,
        plant_tree04 = -4,
        plant_tree05 = -5,
        plant_tree06 = -6,
        plant_tree07 = -7,
        /// <summary>
        /// restore_tree = 45 restarts the positive run; 38 to 44 belong to no member.
        /// </summary>
        restore_tree = 45,
        plant_waterlily,
        build_megalith,

        restore_farm,		//48
        burn_signal_fire,
        restore_net,
        restore_lotus,
        restore_altar,
        plant_big_tree,	//53
        restore_well,
        set_table,
        turn_on_scene,
        build_statue,
        build_cableway,	//58
        remove_troll,
        restore_castle,
        build_humorist_house01,
        build_humorist_house02,
        build_humorist_house03,	//63
        build_devocote01,
        build_devocote02,
        build_devocote03,
        restore_sheepfold,
        catch_sheep,
        activate_well,
        grade_grandma_house,
        grade_big_portal,
        grade_mushroom_house,
        grade_final_house,
        
        /// <summary>
        /// grade_final_statue to grade_snow are 81 to 84. grade_flower_altar = 74 to
        /// restore_flower01 = 77 fill the gap after grade_final_house = 73.
        /// </summary>
        grade_final_statue = 81,
        grade_shop,
        grade_swan,
        grade_snow,
        grade_flower_altar = 74,
        grade_lighthouse,
        remove_multi_stage_obstacle,
        restore_flower01,
        /// <summary>
        /// With restore_dry_flower = 79 and gather_coins = 78, every value from 74 to 85 holds
        /// exactly one member.
        /// </summary>
        restore_multi_flower = 80,
        restore_dry_flower = 79,
        remove_snowdrift = 85,
        /// <summary>
        /// MAX is 86, one past remove_snowdrift. Because of the negative and unassigned values it
        /// bounds the range but does not count members.
        /// </summary>
        MAX       //THERE IS NO 39 task 
    }
}
