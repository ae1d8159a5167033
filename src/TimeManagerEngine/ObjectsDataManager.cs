/*
 * Loads a tab-separated config from streaming assets at startup and turns its rows into three
 * tables keyed by an internal action enum: resources an action costs, resources it gives, and its
 * duration. Public queries turn an ObjectType and ActionType into an enum name with getRawActType,
 * parse it, and read the matching table entry, returning an empty ResourcesAmount or 0 when no
 * entry exists. Some object types skip the tables and use amounts written into the code. The
 * tables are assigned only when the Start coroutine reaches LoadCosts and LoadGives, so every
 * table-backed query depends on Start having finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#region Enums
namespace TimeManagerEngine
{
    public class ObjectsDataManager : wqLocalSingletonBehaviour<ObjectsDataManager>
    {
        public EffectsSystem effectSystem;

        /// <summary>
        /// Resources spent per action, built from the config's costs section.
        /// </summary>
        private Dictionary<Act_Type_Raw, ResourcesAmount> acts_costs;
        /// <summary>
        /// Resources handed out per action, built from the config's gives section; the same enum
        /// key can appear here and in acts_costs with different amounts.
        /// </summary>
        private Dictionary<Act_Type_Raw, ResourcesAmount> acts_gives;
        /// <summary>
        /// Action durations, filled only from the costs rows, so a gives-only row never gets a
        /// time.
        /// </summary>
        private Dictionary<Act_Type_Raw, int> acts_time;

        /// <summary>
        /// Relative to Application.streamingAssetsPath.
        /// </summary>
        const string configPath = "Config/config.tsv";

        /// <summary>
        /// Member names must match the config row names exactly, because rows are matched with
        /// Enum.Parse by name and getRawActType builds these names as strings. ACT_NONE is 0 and
        /// act_gather_food is 1; each later member is one higher than the one before it.
        /// </summary>
        enum Act_Type_Raw : int
        {
            ACT_NONE = 0,
            act_gather_food = 1,
            act_gather_wood,
            act_gather_stone,
            act_gather_gem,
            act_gather_coins,
            act_remove_stone01,
            act_remove_stone02,
            act_remove_stone03,
            act_remove_wood01,
            act_remove_wood02,
            act_remove_wood03,
            act_remove_wood04,
            act_remove_swamp01,
            act_remove_swamp02,
            act_remove_swamp03,
            act_remove_pit01,
            act_remove_multi_stage,
            act_remove_pit02,
            act_remove_pit03,
            act_remove_bridge01,
            act_remove_bridge02,
            act_remove_bridge03,
            act_build_worker_house01,
            act_build_worker_house02,
            act_build_worker_house03,
            act_build_wizard_house01,
            act_build_wizard_house02,
            act_build_wizard_house03,
            act_build_fireman_house01,
            act_build_fireman_house02,
            act_build_fireman_house03,
            act_build_mill01,
            act_build_mill02,
            act_build_mill03,
            act_build_devocote01,
            act_build_devocote02,
            act_build_devocote03,
            act_build_sawmill01,
            act_build_sawmill02,
            act_build_sawmill03,
            act_build_quarry01,
            act_build_quarry02,
            act_build_quarry03,
            act_build_mine01,
            act_build_mine02,
            act_build_mine03,
            act_plant_tree,
            act_restore_sheepfold01,
            act_restore_beehive,
            act_enable_portal,
            act_restore_wharf,
            act_feed_fire,
            act_restore_tree,
            act_plant_waterlily,
            act_build_megalith,
            act_build_farm,
            act_restore_signal_tower,
            act_burn_signal_fire,
            act_restore_lotus,
            act_restore_altar,
            act_plant_big_tree,
            act_restore_well,
            act_water_seedbed,
            act_extinguish_building,
            act_kill_monster01,
            act_kill_monster02,
            act_kill_monster03,
            act_open_big_lotus,
            act_restore_big_tree,
            act_production_food01,
            act_production_food02,
            act_production_food03,
            act_production_wood01,
            act_production_wood02,
            act_production_wood03,
            act_production_stone01,
            act_production_stone02,
            act_production_stone03,
            act_production_gem01,
            act_production_gem02,
            act_production_gem03,
            act_production_altar,
            act_production_farm01,
            act_production_farm02,
            act_production_farm03,
            act_production_farm04,
            act_stun_delay,
            act_remove_bridge04,
            act_restore_fishnet,
            act_set_table,
            act_turn_on_scene,
            act_catch_sheep,
            act_kill_kraken,
            act_restore_statue,
            act_kill_monster04,
            act_restore_cableway,
            act_speedup_production,
            act_build_humorist_house01,
            act_build_humorist_house02,
            act_build_humorist_house03,
            act_restore_castle,
            act_remove_fern01,
            act_plant_flower01,
            act_plant_flower02
        }
        #endregion

        private IEnumerator Start()
        {
            // costs and gives stay null unless one of the branches below reads the file.
            ConfigData data = new ConfigData();
            data.costs = null;
            data.gives = null;
            //Load Config File
            string filePath = System.IO.Path.Combine(Application.streamingAssetsPath, configPath);
            if ((Application.platform == RuntimePlatform.Android) ||
                   (Application.platform == RuntimePlatform.IPhonePlayer))
            {
                if (!filePath.Contains("://"))
                {
                    filePath = "file://" + filePath;
                }
                var loader = new WWW(filePath);

                // Suspends the coroutine until the download finishes, so loader.text is complete
                // when parsed.
                yield return loader;

                data = ConfigParser.GetConfigData(loader.text);
            }
            else if (System.IO.File.Exists(filePath))
            {
                // Other platforms read the file directly, and only when it exists.
                data = ConfigParser.GetConfigData(System.IO.File.ReadAllText(filePath));
            }
            // LoadCosts runs first; it is also the only place that fills acts_time.
            LoadCosts(data.costs);
            LoadGives(data.gives);
        }

        /// <summary>
        /// Rebuilds acts_costs and acts_time from scratch. Each row's name is parsed into
        /// Act_Type_Raw. An unknown name makes Enum.Parse throw ArgumentException, and a name
        /// repeated within the section makes acts_time.Add throw, so loading stops at that row.
        /// </summary>
        private void LoadCosts(ODActionResourcesData data)
        {
            acts_costs = new Dictionary<Act_Type_Raw, ResourcesAmount>();
            acts_time = new Dictionary<Act_Type_Raw, int>();
            data.actions_resources.ForEach(a =>
            {
                // Writes the parsed enum value back into the row so that InitDictionary can key on
                // a.type; InitDictionary needs this done first.
                a.type = (int)Enum.Parse(typeof(Act_Type_Raw), a.name);
                acts_time.Add((Act_Type_Raw)a.type, a.time);
            });

            InitDictionary(acts_costs, data); // Initialize cost dictionary
        }

        /// <summary>
        /// Same name parsing as LoadCosts, without durations, so acts_gives holds only resource
        /// amounts.
        /// </summary>
        private void LoadGives(ODActionResourcesData data)
        {
            acts_gives = new Dictionary<Act_Type_Raw, ResourcesAmount>();
            data.actions_resources.ForEach(a =>
            {
                a.type = (int)Enum.Parse(typeof(Act_Type_Raw), a.name);
            });

            InitDictionary(acts_gives, data); // Initialize gives dictionary
        }

        /// <summary>
        /// Clears dict, then adds one ResourcesAmount per row holding the nine resource fields
        /// copied from that row. Each row's type must already be set. A repeated type throws on
        /// Add.
        /// </summary>
        private void InitDictionary(Dictionary<Act_Type_Raw, ResourcesAmount> dict, ODActionResourcesData data)
        {
            dict.Clear();
            foreach (var action in data.actions_resources)
            {
                ResourcesAmount res = new ResourcesAmount();
                res.food = action.food;
                res.wood = action.wood;
                res.stone = action.stone;
                res.gem = action.gem;
                res.coins = action.coins;
                res.worker = action.worker;
                res.fireman = action.fireman;
                res.wizard = action.wizard;
                res.humorist = action.humorist;

                dict.Add((Act_Type_Raw)action.type, res);
            }
        }

        /// <summary>
        /// Builds the name of an Act_Type_Raw member as a string: "act_", then an action prefix,
        /// then an object category, and for levelled objects the last two characters of the
        /// ObjectType name. It returns ACT_NONE when the result is not a defined member name.
        /// Example: for Obj_devocote02 with Act_Obj_Upgrade, if GameConsts.IsDevocote holds for it,
        /// the string becomes "act_build_" + "devocote" + "02" = act_build_devocote02.
        /// </summary>
        private Act_Type_Raw getRawActType(ObjectType obj, ActionType act)
        {
            string str = "act_";

            // Build and upgrade share the act_build_ names. Upgrade callers (GetUpgradeCost,
            // GetActionTime) first swap in GameConsts.GetUpgradeType, so the two-digit suffix
            // names the target level.
            if (act == ActionType.Act_Obj_Build || act == ActionType.Act_Obj_Upgrade)
            {
                // The order of the checks below matters: the first category that matches decides
                // the name.
                str += "build_";
                if (GameConsts.IsHouse(obj))
                    str += "worker_house";
                else if (GameConsts.IsFiremanHouse(obj))
                    str += "fireman_house";
                else if (GameConsts.IsWizardHouse(obj))
                    str += "wizard_house";
                else if (GameConsts.IsHumoristHouse(obj))
                    str += "humorist_house";
                else if (GameConsts.IsDevocote(obj))
                    str += "devocote";
                else if (GameConsts.IsMill(obj))
                    str += "mill";
                else if (GameConsts.IsMine(obj))
                    str += "mine";
                else if (GameConsts.IsQuarry(obj))
                    str += "quarry";
                else if (GameConsts.IsSawmill(obj))
                    str += "sawmill";
                else if (GameConsts.IsFarm(obj))
                    str += "farm";
                else if (GameConsts.IsDeadTree(obj))
                    str = "act_restore_tree";
                else if (GameConsts.IsGardenTree(obj))
                {
                    // A garden tree maps to planting when built and to watering the seedbed when
                    // upgraded.
                    if (act == ActionType.Act_Obj_Build)
                        str = "act_plant_tree";
                    else if (act == ActionType.Act_Obj_Upgrade)
                        str = "act_water_seedbed";
                }
                else if (GameConsts.IsSheepfold(obj))
                    return Act_Type_Raw.act_restore_sheepfold01;
                else if (GameConsts.IsStoneheadge(obj))
                    str = "act_build_megalith";
                else if (GameConsts.IsMagicTree(obj))
                    str = "act_restore_big_tree";
                else if (GameConsts.IsWaterColumn(obj) || GameConsts.IsWell(obj))
                    str = "act_restore_well";
                else if (GameConsts.IsBeeHives(obj))
                    str = "act_restore_beehive";
                else if (GameConsts.IsFishNet(obj))
                    str = "act_restore_fishnet";
                else if (GameConsts.IsFlowerBed(obj))
                    str = "act_plant_flower01";
                else if (GameConsts.IsFlowerDryBed(obj))
                    str = "act_plant_flower02";
                else if (GameConsts.IsTower(obj))
                    str = "act_restore_signal_tower";
                else if (GameConsts.IsWharf(obj))
                    str = "act_restore_wharf";
                else if (GameConsts.IsPortal(obj))
                    str = "act_enable_portal";
                else if (GameConsts.IsAltar(obj))
                    str = "act_restore_altar";
                else if (GameConsts.IsCableway(obj))
                    str = "act_restore_cableway";
                else if (GameConsts.IsStatue(obj))
                    str = "act_restore_statue";
                else if (GameConsts.IsCastle(obj))
                    str = "act_restore_castle";
                // The types listed here already have a complete name, so they get no level suffix.
                // Houses, production buildings and any type that matched no category get the last
                // two characters of their ObjectType name. An unmatched type therefore ends up as
                // "act_build_" plus two characters, which normally is not a defined name and falls
                // back to ACT_NONE.
                if (!GameConsts.IsFarm(obj) && !GameConsts.IsDeadTree(obj) && !GameConsts.IsGardenTree(obj)
                    && !GameConsts.IsStoneheadge(obj) && !GameConsts.IsMagicTree(obj)
                    && !GameConsts.IsWaterColumn(obj) && !GameConsts.IsWell(obj) && !GameConsts.IsBeeHives(obj) && !GameConsts.IsFlowerBed(obj) && !GameConsts.IsFlowerDryBed(obj) && !GameConsts.IsFishNet(obj)
                    && !GameConsts.IsTower(obj) && !GameConsts.IsWharf(obj) && !GameConsts.IsPortal(obj) && !GameConsts.IsAltar(obj) && !GameConsts.IsStatue(obj) 
                    && !GameConsts.IsCableway(obj) && !GameConsts.IsCastle(obj))
                {
                    // Substring needs the ObjectType name to be at least two characters long.
                    string tParam = obj.ToString();
                    // get last two digits from the object, it always match the right upgrade
                    str += tParam.Substring(tParam.Length - 2, 2);
                }
            }
            else if (act == ActionType.Act_Res_Product)
            {
                // Production names pair the building with the resource it makes, such as a mill
                // with food, followed by the level suffix. Example: a level-02 mill gives
                // act_production_food02. A type outside these five still gets "act_production_"
                // plus a suffix and usually resolves to ACT_NONE.
                str += "production_";
                if (GameConsts.IsMill(obj))
                    str += "food";
                else if (GameConsts.IsSawmill(obj))
                    str += "wood";
                else if (GameConsts.IsQuarry(obj))
                    str += "stone";
                else if (GameConsts.IsMine(obj))
                    str += "gem";
                else if (GameConsts.IsFarm(obj))
                    str += "farm";

                string tParam = obj.ToString();
                // get last two digits from the object, it always match the right upgrade
                str += tParam.Substring(tParam.Length - 2, 2);
            }
            else if (act == ActionType.Act_Res_Take)
            {
                // Gather names have no level suffix, so every food resource shares
                // act_gather_food.
                str += "gather_";
                if (GameConsts.IsFood(obj))
                    str += "food";
                else if (GameConsts.IsWood(obj))
                    str += "wood";
                else if (GameConsts.IsStone(obj))
                    str += "stone";
                else if (GameConsts.IsGem(obj))
                    str += "gem";
                else if (GameConsts.IsCoins(obj))
                    str += "coins";
            }
            else if (act == ActionType.Act_Obst_Remove)
            {
                // These obstacles map to fixed enum names rather than to "remove_" plus a
                // category. Sleepyhead maps to monster02, Troll to monster04, and a waterlily to
                // planting.
                if (GameConsts.IsObst_Sleepyhead(obj))
                    str = "act_kill_monster02";
                else if (GameConsts.IsObst_Troll(obj))
                    str = "act_kill_monster04";
                else if (GameConsts.IsObst_Waterlily(obj))
                    str += "plant_waterlily";
                else
                {
                    // Remove names are category plus level suffix. Example: a bridge obstacle
                    // whose name ends in "03" gives act_remove_bridge03.
                    str += "remove_";
                    if (GameConsts.IsObst_Bridge(obj))
                        str += "bridge";
                    else if (GameConsts.IsObst_Stone(obj))
                        str += "stone";
                    else if (GameConsts.IsObst_Wood(obj))
                        str += "wood";
                    else if (GameConsts.IsObst_Swamp(obj))
                        str += "swamp";
                    else if (GameConsts.IsObst_Pit(obj))
                        str += "pit";
                    else if (GameConsts.IsObst_Fern(obj))
                        str += "fern";
                    else if (GameConsts.IsObst_Multi_Stage(obj))
                        str += "multi_stage";

                    // Multi-stage obstacles have one unlevelled entry, act_remove_multi_stage, so
                    // no suffix is added for them.
                    string tParam = obj.ToString();
                    // get last two digits from the object, it always match the right upgrade
                    if (!GameConsts.IsObst_Multi_Stage(obj))
                        str += tParam.Substring(tParam.Length - 2, 2);
                }
            }
            else if (act == ActionType.Act_Obj_SpeedUpProduction)
            {
                str += "speedup_production";
            }
            // Catching a movable object always resolves to act_catch_sheep, whatever the object
            // type.
            if (act == ActionType.Act_Movable_Catch)
                str = Act_Type_Raw.act_catch_sheep.ToString();
            // A string that names no member gives ACT_NONE. Table lookups with it miss unless the
            // config has a row literally named ACT_NONE.
            Act_Type_Raw strRes = Act_Type_Raw.ACT_NONE;
            if (Enum.IsDefined(typeof(Act_Type_Raw), str))
                strRes = (Act_Type_Raw)Enum.Parse(typeof(Act_Type_Raw), str);
            return strRes;
        }

        /// <summary>
        /// The types in the switch return fixed amounts and never read the config. Every other type
        /// reads its act_build_ cost from acts_costs, or gets an empty amount when there is no
        /// entry.
        /// </summary>
        public ResourcesAmount GetBuildingCost(ObjectType type)
        {
            ResourcesAmount res = new ResourcesAmount();
            switch (type)
            {
            case ObjectType.Obj_Well://private object
                res = new ResourcesAmount()
                    {
                        food = 3,
                        stone = 5,
                        worker = 1
                    };
                return res;
            case ObjectType.Obj_flower_bed:
                res = new ResourcesAmount()
                    {
                        food = 1, 
                        stone = 2,
                        worker = 1,
                        gem = 4
                    };
                return res;
            case ObjectType.Obj_flower_dry_bed:
                res = new ResourcesAmount()
                    {
                        food = 2, 
                        stone = 6,
                        worker = 1,
                        gem = 4
                    };
                return res;
            case ObjectType.Obj_big_portal:
                res = new ResourcesAmount()
                    {
                        food = 7,
                        gem = 5,
                        stone = 5,
                        worker = 2
                    };
                return res;
            case ObjectType.Obj_grandma_house:
                res = new ResourcesAmount()
                    {
                        food = 10,
                        stone = 5,
                        wood = 15,
                        worker = 3
                    };
                return res;
            case ObjectType.Obj_flower_multi:
                res = new ResourcesAmount()
                    {
                        food = 2,
                        stone = 6,
                        gem = 6,
                        worker = 1
                    };
                return res;
            case ObjectType.Obj_mushroom_house: // private object
                res = new ResourcesAmount()
                    {
                        food = 10,
                        stone = 5,
                        wood = 10,
                        worker = 3
                    };
                return res;
            case ObjectType.Obj_final_house:
                res = new ResourcesAmount()
                    {
                        food = 10,
                        stone = 10,
                        wood = 10,
                        worker = 2
                    };
                return res;
            case ObjectType.Obj_final_statue:
                res = new ResourcesAmount()
                {
                    food = 10,
                    stone = 10,
                    wood = 10,
                    worker = 2
                };
                return res;
            case ObjectType.Obj_swan: // private object
                res = new ResourcesAmount()
                    {
                        food = 15,
                        stone = 20,
                        wood = 20,
                        worker =2
                    };
                return res;
            case ObjectType.Obj_snow:
                res = new ResourcesAmount()
                    {
                        food = 10,
                        stone = 10,
                        wood = 10,
                        worker = 2
                    };
                return res;
            case ObjectType.Obj_shop:
                res = new ResourcesAmount()
                    {
                        food = 10,
                        stone = 10,
                        wood = 10,
                        worker = 2
                    };
                return res;
            // Both portal levels share the same fixed build cost.
            case ObjectType.Obj_Portal01: // private objects
            case ObjectType.Obj_Portal02:
                res = new ResourcesAmount()
                    {
                        wizard = 1,
                        gem = 3
                    };
                return res;
            default:
                break;
            }

            // res is still the fresh instance from the top here, so AddResources adds the table
            // amounts onto an empty amount.
            Act_Type_Raw type_raw = getRawActType(type, ActionType.Act_Obj_Build);
            if (acts_costs.ContainsKey(type_raw))
            {
                res.AddResources(acts_costs[type_raw]);
            }
            return res;
        }

        /// <summary>
        /// A fixed cost that does not depend on the config.
        /// </summary>
        public ResourcesAmount GetMovableCatchCost()
        {
            return new ResourcesAmount()
                {
                    fireman = 1
                };
        }

        /// <summary>
        /// Three obstacle types have fixed costs. Resource objects are priced by their gather entry
        /// and all other obstacles by their remove entry. A missing entry gives an empty amount.
        /// </summary>
        public ResourcesAmount GetObstRemoveCost(ObjectType type)
        {
            switch (type)
            {
            case ObjectType.Obst_MovableObst:
                return new ResourcesAmount()
                    {
                        worker = 1
                    };
            case ObjectType.Obst_Wood04:
                return new ResourcesAmount()
                    {
                        worker = 1,
                        food = 1
                    };
            case ObjectType.Obst_multi_stage:
                return new ResourcesAmount()
                    {
                        worker = 1,
                        wood = 1,
                        gem = 1
                    };
            default:
                break;
            }
            ResourcesAmount res = new ResourcesAmount();
            Act_Type_Raw type_raw = Act_Type_Raw.ACT_NONE;
            if (GameConsts.IsResource(type))
            {
                type_raw = getRawActType(type, ActionType.Act_Res_Take);
            }
            else
            {
                type_raw = getRawActType(type, ActionType.Act_Obst_Remove);
            }
            if (acts_costs.ContainsKey(type_raw))
            {
                res.AddResources(acts_costs[type_raw]);
            }
            return res;
        }

        /// <summary>
        /// Reads the production duration with the indexer. A missing key, including ACT_NONE for a
        /// non-production type, throws KeyNotFoundException; the handler catches it and returns 1.
        /// GetActionTime returns 0 in the same case.
        /// </summary>
        public int GetProductionTime(ObjectType type)
        {
            Act_Type_Raw type_raw = getRawActType(type, ActionType.Act_Res_Product);
            try
            {
                return acts_time[type_raw];
            }
            catch (Exception)
            {
                return 1;
            }
        }

        /// <summary>
        /// Returns the configured duration for an action on an object, or 0 when no entry exists.
        /// </summary>
        public int GetActionTime(ObjectType type, ActionType action)
        {
            // Upgrading houses and production buildings is timed by the next level's build row, so
            // the suffix from getRawActType names the target level.
            if (action == ActionType.Act_Obj_Upgrade)
            {
                if (GameConsts.IsProductionBuilding(type) 
                    || GameConsts.IsHouse(type) 
                    || GameConsts.IsFiremanHouse(type) 
                    || GameConsts.IsWizardHouse(type) 
                    || GameConsts.IsHumoristHouse(type))
                    type = GameConsts.GetUpgradeType(type);
            }
            // Portals are timed by their upgrade type even on first build.
            if (action == ActionType.Act_Obj_Build)
            {
                if (GameConsts.IsPortal(type))
                    type = GameConsts.GetUpgradeType(type);
            }
            
            Act_Type_Raw type_raw = getRawActType(type, action);
            if (acts_time.ContainsKey(type_raw))
            {
                return acts_time[type_raw];
            }
            return 0;
        }

        /// <summary>
        /// Starts from a ResourcesAmount built from the altar production reward, then zeroes every
        /// one of food, gem, wood and stone except the one chosen by type. Coins and people counts
        /// are left as configured. Any other type keeps all four. The indexer throws
        /// KeyNotFoundException if the config has no act_production_altar gives row.
        /// </summary>
        public ResourcesAmount GetAltarReward(ObjectType type)
        {
            ResourcesAmount res = new ResourcesAmount(acts_gives[Act_Type_Raw.act_production_altar]);

            switch (type)
            {
            case ObjectType.Res_Food:
                res.gem = 0;
                res.wood = 0;
                res.stone = 0;

                break;
            case ObjectType.Res_Gem:
                res.food = 0;
                res.wood = 0;
                res.stone = 0;
                break;
            case ObjectType.Res_Wood:
                res.food = 0;
                res.gem = 0;
                res.stone = 0;
                break;
            case ObjectType.Res_Stone:
                res.food = 0;
                res.gem = 0;
                res.wood = 0;
                break;
            }

            return res;
        }

        /// <summary>
        /// Returns what an action yields. Building or demolishing a house yields a count of its
        /// inhabitant kind taken from the type name; other builds, obstacle removals, gathering and
        /// production read acts_gives. Any other action, or a missing entry, yields an empty
        /// amount.
        /// </summary>
        public ResourcesAmount GetReward(ObjectType type, ActionType action)
        {
            ResourcesAmount res = new ResourcesAmount();
            /// spawning humans
            if (action == ActionType.Act_Obj_Build || action == ActionType.Act_Obj_Demolish)
            {
                // The count is 2 if the type name contains "2", else 3 if it contains "3", else 1;
                // "2" is checked first. Example: a name ending in "03" gives 3, and one ending in
                // "01" gives 1.
                if (GameConsts.IsHouse(type))
                {
                    res.worker = 1;
                    if (type.ToString().Contains("2"))
                        res.worker = 2;
                    else if (type.ToString().Contains("3"))
                        res.worker = 3;
                }
                else if (GameConsts.IsFiremanHouse(type))
                {
                    res.fireman = 1;
                    if (type.ToString().Contains("2"))
                        res.fireman = 2;
                    else if (type.ToString().Contains("3"))
                        res.fireman = 3;
                }
                else if (GameConsts.IsWizardHouse(type))
                {
                    res.wizard = 1;
                    if (type.ToString().Contains("2"))
                        res.wizard = 2;
                    else if (type.ToString().Contains("3"))
                        res.wizard = 3;
                }
                else if (GameConsts.IsHumoristHouse(type))
                {
                    res.humorist = 1;
                    if (type.ToString().Contains("2"))
                        res.humorist = 2;
                    else if (type.ToString().Contains("3"))
                        res.humorist = 3;
                }
                else
                {
                    Act_Type_Raw type_raw = getRawActType(type, ActionType.Act_Obj_Build);
                    if (acts_gives.ContainsKey(type_raw))
                    {
                        res.AddResources(acts_gives[type_raw]);
                    }
                }
            }
            else if (action == ActionType.Act_Obst_Remove || action == ActionType.Act_Res_Take)
            {
                // Removing an obstacle that is really a resource is rewarded as gathering it.
                if (action == ActionType.Act_Obst_Remove)
                {
                    if (GameConsts.IsResource(type))
                        action = ActionType.Act_Res_Take;
                }
                Act_Type_Raw type_raw = getRawActType(type, action);
                if (acts_gives.ContainsKey(type_raw))
                {
                    res.AddResources(acts_gives[type_raw]);
                }
            }
            else if (action == ActionType.Act_Res_Product || action == ActionType.Act_Obj_Work)
            {
                // Working a building is rewarded the same as its production.
                if (action == ActionType.Act_Obj_Work)
                    action = ActionType.Act_Res_Product;
                Act_Type_Raw type_raw = getRawActType(type, action);
                if (acts_gives.ContainsKey(type_raw))
                {
                    res.AddResources(acts_gives[type_raw]);
                }
            }
            return res;
        }

        /// <summary>
        /// Converts to the next level's type, then reads its act_build_ cost. The fixed amounts
        /// below are used only when the config has no entry for that type, so a config row for the
        /// same name takes precedence.
        /// </summary>
        public ResourcesAmount GetUpgradeCost(ObjectType type, int curLevel)
        {
            ResourcesAmount res = new ResourcesAmount();
            type = GameConsts.GetUpgradeType(type);
            Act_Type_Raw type_raw = getRawActType(type, ActionType.Act_Obj_Upgrade);
            if (acts_costs.ContainsKey(type_raw))
            {
                res.AddResources(acts_costs[type_raw]);
            }
            else // private objects
            {
                if (type == ObjectType.Obj_devocote02)
                {
                    res.AddResources(new ResourcesAmount()
                        {
                            worker = 1,
                            food = 5,
                            wood = 5
                        });
                }
                else if (type == ObjectType.Obj_devocote03)
                {
                    res.AddResources(new ResourcesAmount()
                        {
                            fireman = 1
                        });
                }
                else if (type == ObjectType.Obj_Portal01 || type == ObjectType.Obj_Portal02)
                {
                    res.AddResources(new ResourcesAmount()
                        {
                            food = 5,
                            stone = 5
                        });
                }
                else if (type == ObjectType.Obj_mushroom_house)
                {
                    res.AddResources(new ResourcesAmount()
                        {
                            gem = 3,
                            wizard = 3
                        });
                }
                else if (type == ObjectType.Obj_final_house
                    || type == ObjectType.Obj_final_statue || type == ObjectType.Obj_shop) // private objects
                {
                    res.AddResources(new ResourcesAmount()
                        {
                            gem = 20,
                            food = 20,
                            wizard = 3
                        });
                }
            }
            return res;
        }

        /// <summary>
        /// A garden tree upgrade resolves to act_water_seedbed.
        /// </summary>
        public ResourcesAmount GetTreeGrowCost()
        {
            ResourcesAmount res = new ResourcesAmount();
            Act_Type_Raw type_raw = getRawActType(ObjectType.Obj_GardenTree, ActionType.Act_Obj_Upgrade);
            if (acts_costs.ContainsKey(type_raw))
            {
                res.AddResources(acts_costs[type_raw]);
            }
            return res;
        }

        /// <summary>
        /// A dead tree build resolves to act_restore_tree.
        /// </summary>
        public ResourcesAmount GetTreeRestoreCost()
        {
            ResourcesAmount res = new ResourcesAmount();
            Act_Type_Raw type_raw = getRawActType(ObjectType.Obj_DeadTree, ActionType.Act_Obj_Build);
            if (acts_costs.ContainsKey(type_raw))
            {
                res.AddResources(acts_costs[type_raw]);
            }
            return res;
        }

        /// <summary>
        /// Checks for the key in acts_costs but reads acts_time. LoadCosts fills both from the same
        /// rows, so a key in one is in the other. The int duration is returned as a float.
        /// </summary>
        public float GetStunCooldownTime()
        {
            if (acts_costs.ContainsKey(Act_Type_Raw.act_stun_delay))
            {
                return acts_time[Act_Type_Raw.act_stun_delay];
            }
            return 0;
        }

        /// <summary>
        /// The kill cost for act_kill_monster01, or an empty amount without a config row. This and
        /// the following getters each read one fixed key the same way.
        /// </summary>
        public ResourcesAmount GetGremlinKillCost()
        {
            ResourcesAmount res = new ResourcesAmount();
            Act_Type_Raw type_raw = Act_Type_Raw.act_kill_monster01;
            if (acts_costs.ContainsKey(type_raw))
            {
                res.AddResources(acts_costs[type_raw]);
            }
            return res;
        }

        public ResourcesAmount GetSignalTowerBurnCost()
        {
            ResourcesAmount res = new ResourcesAmount();
            Act_Type_Raw type_raw = Act_Type_Raw.act_burn_signal_fire;
            if (acts_costs.ContainsKey(type_raw))
            {
                res.AddResources(acts_costs[type_raw]);
            }
            return res;
        }

        public ResourcesAmount GetWaterlilyPlantCost()
        {
            ResourcesAmount res = new ResourcesAmount();
            Act_Type_Raw type_raw = Act_Type_Raw.act_plant_waterlily;
            if (acts_costs.ContainsKey(type_raw))
            {
                res.AddResources(acts_costs[type_raw]);
            }
            return res;
        }

        public ResourcesAmount GetRemoveKrakenCost()
        {
            ResourcesAmount res = new ResourcesAmount();
            Act_Type_Raw type_raw = Act_Type_Raw.act_kill_kraken;
            if (acts_costs.ContainsKey(type_raw))
            {
                res.AddResources(acts_costs[type_raw]);
            }
            return res;
        }

        public ResourcesAmount GetSpeedUpProductionCost()
        {
            ResourcesAmount res = new ResourcesAmount();
            Act_Type_Raw type_raw = Act_Type_Raw.act_speedup_production;
            if (acts_costs.ContainsKey(type_raw))
            {
                res.AddResources(acts_costs[type_raw]);
            }
            return res;
        }
    }
}
