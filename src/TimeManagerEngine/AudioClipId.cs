/*
 * Names every music track and sound effect by an integer id. Members count up from 0 in
 * declaration order, so music_main_menu is 0 and city_sound_treasure, the last, is 52.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    /// <summary>
    /// Unity stores enum fields in scenes and prefabs by their integer value. Inserting a member
    /// mid-list therefore makes every stored id after it refer to the next entry.
    /// </summary>
    public enum AudioClipId
    {
        music_main_menu,
        music_comics,
        music_01,
        music_02,
        music_03,
        sound_btn_click,
        sound_worker_start_walk,
        sound_fireman_start_walk,
        sound_druid_start_walk,
        sound_resources_picked,
        sound_no_enough_resources,
        sound_farming_resources,
        sound_building,
        sound_task_completed,
        sound_mission_completed,
        sound_produce_food,
        sound_produce_wood,
        sound_produce_stone,
        sound_produce_crystal,
        sound_tutorial_appear,
        sound_tutorial_disappear,
        sound_clocking,
        sound_achievement_earn,
        sound_enemy_appear,
        sound_druid_cast,
        sound_fireman_horn,
        sound_fireman_water,
        sound_well,
        sound_portal,
        sound_altar,
        sound_enemy,
        sound_bonus_speed,
        sound_bonus_work,
        sound_bonus_freeze,
        sound_bonus_ready,
        sound_worker_build,
        sound_worker_cut,
        sound_worker_mine,
        sound_firework,
        sound_humorist_start_walk,
        sound_chest_die,
        sound_fern_opened,
        sound_chest_click,
        //Kingdom 2, part1
        music_04,
        /// <summary>
        /// music_04 is 43 and music_05 is 44, directly after sound_chest_click at 42.
        /// </summary>
        music_05,
        //Kingdom 3, part1
        music_meta_scene,
        music_meta_map,
        sound_worker_van,
        sound_fireman_work,
        //Kingdom 4 sounds
        sound_city_duck,
        sound_coin_picked,
        city_sound_building,
        city_sound_treasure
    };
}
