/*
 * Names every decorative environment object that can be placed on a map, grouped by world. No
 * member has an explicit value, so each one's number is its position in the list, counting from
 * kEnvNone at 0.
 */
namespace TimeManagerEngine
{
    /// <summary>
    /// Numbers follow list position, not the digits inside a name. A gap in a name sequence skips
    /// no integer.
    /// </summary>
    public enum EnvironmentType
    {
        /// <summary>
        /// kEnvNone is the zero value, so a field of this type that was never assigned reads as
        /// kEnvNone.
        /// </summary>
        kEnvNone,
        /// <summary>
        /// The five back_world entries take 1 through 5. The fifth carries an extra world5 suffix
        /// but is numbered like the others.
        /// </summary>
        kEnvObject_back_world_1,
        kEnvObject_back_world_2,
        kEnvObject_back_world_3,
        kEnvObject_back_world_4,
        kEnvObject_back_world_5_world5,
        /// <summary>
        /// bush_01 to bush_05 are 6 to 10, flower_1 to flower_4 are 11 to 14, and the two flower
        /// benches are 15 and 16.
        /// </summary>
        kEnvObject_bush_01,
        kEnvObject_bush_02,
        kEnvObject_bush_03,
        kEnvObject_bush_04,
        kEnvObject_bush_05,
        kEnvObject_flower_1,
        kEnvObject_flower_2,
        kEnvObject_flower_3,
        kEnvObject_flower_4,
        kEnvObject_flower_bench_01,
        kEnvObject_flower_bench_02,
        kEnvObject_tree_01,
        kEnvObject_tree_02,
        kEnvObject_tree_03,
        kEnvObject_tree_04,
        kEnvObject_tree_05,
        kEnvObject_tree_06,
        kEnvObject_tree_07,
        kEnvObject_tree_08,
        kEnvObject_tree_09,
        kEnvObject_tree_10,
        kEnvObject_tree_11,
        /// <summary>
        /// bush_06 follows tree_11 at 28, so the first bushes are split across runs: 6 to 10, 28,
        /// 33 to 34, then 37 to 40.
        /// </summary>
        kEnvObject_bush_06,
        kEnvObject_bench_01,
        kEnvObject_bench_02,
        kEnvObject_fountain_01,
        kEnvObject_fountain_02,
        kEnvObject_bush_07,
        kEnvObject_bush_08,
        kEnvObject_fo_1,
        kEnvObject_tree_12,
        kEnvObject_bush_09,
        kEnvObject_bush_10,
        kEnvObject_bush_11,
        kEnvObject_bush_12,
        /// <summary>
        /// The world2 entries start here at 41, and each group takes the next integers in the order
        /// written.
        /// </summary>
        kEnvObject_world2_bench,
        kEnvObject_world2_bench_01,
        kEnvObject_world2_flower_2,
        kEnvObject_world2_flower_3,
        kEnvObject_world2_flower_4,
        kEnvObject_world2_flowers1,
        kEnvObject_world2_flowers2,
        kEnvObject_world2_flowers3,
        kEnvObject_world2_fo_1,
        kEnvObject_world2_fower_1,
        kEnvObject_world2_kust_01,
        kEnvObject_world2_kust_02,
        kEnvObject_world2_kust_03,
        kEnvObject_world2_kust_04,
        kEnvObject_world2_kust_05,
        /// <summary>
        /// kust_05 is 55 and kust_07 is 56; no value is left between them.
        /// </summary>
        kEnvObject_world2_kust_07,
        kEnvObject_world2_lavka_01,
        kEnvObject_world2_let3,
        kEnvObject_world2_let4,
        kEnvObject_world2_let5,
        kEnvObject_world2_statue_01,
        kEnvObject_world2_tree1,
        kEnvObject_world2_tree2,
        kEnvObject_world2_tree3,
        kEnvObject_world2_tree4,
        kEnvObject_world2_tree5,
        kEnvObject_world2_tree6,
        kEnvObject_world2_tree7,
        kEnvObject_world2_tree8,
        kEnvObject_world2_tree9,
        kEnvObject_world2_tree10,
        kEnvObject_world2_tree11,
        kEnvObject_world2_fountain1,
        kEnvObject_world2_fountain2,
        /// <summary>
        /// The bare world2_1 to world2_6 run from 75 to 80, after the named world2 objects.
        /// </summary>
        kEnvObject_world2_1,
        kEnvObject_world2_2,
        kEnvObject_world2_3,
        kEnvObject_world2_4,
        kEnvObject_world2_5,
        kEnvObject_world2_6,
        /// <summary>
        /// World three starts at 81. Its numbered entries end at world3_25 = 105, and its statue,
        /// trees and fountains follow at 106 to 119.
        /// </summary>
        kEnvObject_world3_1,
        kEnvObject_world3_2,
        kEnvObject_world3_3,
        kEnvObject_world3_4,
        kEnvObject_world3_5,
        kEnvObject_world3_6,
        kEnvObject_world3_7,
        kEnvObject_world3_8,
        kEnvObject_world3_9,
        kEnvObject_world3_10,
        kEnvObject_world3_11,
        kEnvObject_world3_12,
        kEnvObject_world3_13,
        kEnvObject_world3_14,
        kEnvObject_world3_15,
        kEnvObject_world3_16,
        kEnvObject_world3_17,
        kEnvObject_world3_18,
        kEnvObject_world3_19,
        kEnvObject_world3_20,
        kEnvObject_world3_21,
        kEnvObject_world3_22,
        kEnvObject_world3_23,
        kEnvObject_world3_24,
        kEnvObject_world3_25,
        kEnvObject_world3_statue_01,
        kEnvObject_world3_tree1,
        kEnvObject_world3_tree2,
        kEnvObject_world3_tree3,
        kEnvObject_world3_tree4,
        kEnvObject_world3_tree5,
        kEnvObject_world3_tree6,
        kEnvObject_world3_tree7,
        kEnvObject_world3_tree8,
        kEnvObject_world3_tree9,
        kEnvObject_world3_tree10,
        kEnvObject_world3_tree11,
        kEnvObject_world3_fountain1,
        kEnvObject_world3_fountain2,
        /// <summary>
        /// World four has only numbered entries, world4_1 = 120 to world4_42 = 161, and world5_1
        /// follows at 162.
        /// </summary>
        kEnvObject_world4_1,
        kEnvObject_world4_2,
        kEnvObject_world4_3,
        kEnvObject_world4_4,
        kEnvObject_world4_5,
        kEnvObject_world4_6,
        kEnvObject_world4_7,
        kEnvObject_world4_8,
        kEnvObject_world4_9,
        kEnvObject_world4_10,
        kEnvObject_world4_11,
        kEnvObject_world4_12,
        kEnvObject_world4_13,
        kEnvObject_world4_14,
        kEnvObject_world4_15,
        kEnvObject_world4_16,
        kEnvObject_world4_17,
        kEnvObject_world4_18,
        kEnvObject_world4_19,
        kEnvObject_world4_20,
        kEnvObject_world4_21,
        kEnvObject_world4_22,
        kEnvObject_world4_23,
        kEnvObject_world4_24,
        kEnvObject_world4_25,
        kEnvObject_world4_26,
        kEnvObject_world4_27,
        kEnvObject_world4_28,
        kEnvObject_world4_29,
        kEnvObject_world4_30,
        kEnvObject_world4_31,
        kEnvObject_world4_32,
        kEnvObject_world4_33,
        kEnvObject_world4_34,
        kEnvObject_world4_35,
        kEnvObject_world4_36,
        kEnvObject_world4_37,
        kEnvObject_world4_38,
        kEnvObject_world4_39,
        kEnvObject_world4_40,
        kEnvObject_world4_41,
        kEnvObject_world4_42,
        kEnvObject_world5_1,
        kEnvObject_world5_2,
        kEnvObject_world5_3,
        kEnvObject_world5_4,
        kEnvObject_world5_5,
        kEnvObject_world5_6,
        kEnvObject_world5_7,
        kEnvObject_world5_8,
        kEnvObject_world5_9,
        kEnvObject_world5_10,
        kEnvObject_world5_11,
        kEnvObject_world5_12,
        kEnvObject_world5_13,
        kEnvObject_world5_14,
        /// <summary>
        /// world5_14 is 175 and world5_17 is 176. The absent names leave no hole in the values, so
        /// from here on the world5 suffixes stop matching offsets.
        /// </summary>
        kEnvObject_world5_17,
        kEnvObject_world5_18,
        kEnvObject_world5_19,
        kEnvObject_world5_20,
        kEnvObject_world5_21,
        kEnvObject_world5_22,
        kEnvObject_world5_24,
        kEnvObject_world5_25,
        kEnvObject_world5_26,
        kEnvObject_world5_27,
        kEnvObject_world5_28,
        kEnvObject_world5_29,
        kEnvObject_world5_30,
        kEnvObject_world5_31,
        kEnvObject_world5_32,
        kEnvObject_world5_33,
        kEnvObject_world5_34,
        kEnvObject_world5_35,
        kEnvObject_world5_36,
        kEnvObject_world5_37,
        kEnvObject_world5_38,
        /// <summary>
        /// world5_40 at 197 follows world5_38 at 196, and the list ends with world5_52 at 209.
        /// </summary>
        kEnvObject_world5_40,
        kEnvObject_world5_41,
        kEnvObject_world5_42,
        kEnvObject_world5_43,
        kEnvObject_world5_44,
        kEnvObject_world5_45,
        kEnvObject_world5_46,
        kEnvObject_world5_47,
        kEnvObject_world5_48,
        kEnvObject_world5_49,
        kEnvObject_world5_50,
        kEnvObject_world5_51,
        kEnvObject_world5_52,
        /// <summary>
        /// kEnvObject_Max is 210, one more than the last real entry. It equals the member count
        /// including kEnvNone, and it grows whenever an object is added before it.
        /// </summary>
        kEnvObject_Max
    };
}
