/*
 * Central static lookups for game objects, actions, tasks and achievements. GetActionTime gives a
 * fixed time cost per action, and a large set of predicates sorts ObjectType values into families,
 * some by exact matches and some by enum ranges that depend on member declaration order.
 * GetUpgradeType combines those predicates with the two-digit tier suffix in enum names to find
 * the next tier. The remaining methods map object, task and achievement values to string keys and
 * fall back to empty strings for unmapped values. The class stores nothing; the only outside state
 * it reads is Player.I.RealLevel, in one branch of ObjectTypeToInfoName.
 */
using System;
using UnityEngine;

namespace TimeManagerEngine
{
	/// <summary>
	/// Holds no fields and every member is a static method, so results depend only on the
	/// arguments, except for the Obst_Slepyhead branch of ObjectTypeToInfoName, which also reads
	/// the player's level.
	/// </summary>
	public static class GameConsts
	{
		// действия сколько времени отниматься будет Action type
		public static float GetActionTime(ActionType act)
		{
			// Each listed action has a fixed cost. Building, upgrading, demolishing and the shower
			// action cost 5, work and obstacle removal cost 3, taking a resource costs 0.1 and
			// speeding up production costs 20, so one speed-up costs as much as four builds.
			switch (act)
			{
				case ActionType.Act_Obj_Build:
					return 5f;
				case ActionType.Act_Obj_Upgrade:
					return 5f;
				case ActionType.Act_Obj_Work:
					return 3f;
				case ActionType.Act_Obj_Demolish:
					return 5f;
				case ActionType.Act_Res_Take:
					return 0.1f;
				case ActionType.Act_Obst_Remove:
					return 3f;
				case ActionType.Act_Obj_SpeedUpProduction:
					return 20f;
				case ActionType.Act_Obj_Shower:
					return 5f;
			// Any action not listed, including ActionType members added later, costs 0 rather than
			// throwing, so a missing entry makes that action free.
			default:
				return 0;
			}
		}

		public static bool IsBuildingPlace (ObjectType objType)
		{
			return objType == ObjectType.Obj_BuildingPlace;
		}

		public static bool IsHouse (ObjectType objType)
		{
			// This is a range test: it is true for Obj_House01, Obj_House03 and every member
			// declared between them, so reordering the enum or inserting a member in that span
			// changes the result. IsWorkerHouse tests the same three members by equality and
			// matches only them.
			return objType >= ObjectType.Obj_House01 && objType <= ObjectType.Obj_House03;
		}
		public static bool IsFiremanHouse (ObjectType objType)
		{
			// These are equality tests on the three tiers, so the result holds no matter where
			// these members sit in the enum.
			return objType == ObjectType.Obj_FiremanHouse01 || objType == ObjectType.Obj_FiremanHouse02 || objType == ObjectType.Obj_FiremanHouse03;
		}
		public static bool IsWorkerHouse (ObjectType objType)
		{
			return objType == ObjectType.Obj_House01 || objType == ObjectType.Obj_House02 || objType == ObjectType.Obj_House03;
		}
		public static bool IsWizardHouse (ObjectType objType)
		{
			return objType == ObjectType.Obj_WizardHouse01 || objType == ObjectType.Obj_WizardHouse02 || objType == ObjectType.Obj_WizardHouse03;
		}
		public static bool IsHumoristHouse (ObjectType objType)
		{
			return objType == ObjectType.Obj_HumoristHouse01 || objType == ObjectType.Obj_HumoristHouse02 || objType == ObjectType.Obj_HumoristHouse03;
		}
		public static bool IsDevocote (ObjectType objType)
		{
			// This is a range test like IsHouse, so any member declared between Obj_devocote01 and
			// Obj_devocote03 is also counted.
			return objType >= ObjectType.Obj_devocote01 && objType <= ObjectType.Obj_devocote03;
		}

		public static bool IsSheepfold (ObjectType objType)
		{
			// Two tiers match, and GetUpgradeType turns Obj_Sheepfold01 into Obj_Sheepfold02 by
			// bumping the name suffix.
			return objType == ObjectType.Obj_Sheepfold01 || objType == ObjectType.Obj_Sheepfold02;
		}

		public static bool IsSheep (ObjectType objType)
		{
			return objType == ObjectType.Obj_Sheep;
		}

		public static bool IsMushroom (ObjectType objType)
		{
			return objType == ObjectType.Obj_mushroom_house;
		}

		public static bool IsMill (ObjectType objType)
		{
			// The mill, sawmill, quarry and mine tests are range checks over their 01 to 03
			// members and depend on declaration order the same way IsHouse does. They feed
			// IsProductionBuilding.
			return objType >= ObjectType.Obj_Mill01 && objType <= ObjectType.Obj_Mill03;
		}
		public static bool IsSawmill (ObjectType objType)
		{
			return objType >= ObjectType.Obj_Sawmill01 && objType <= ObjectType.Obj_Sawmill03;
		}
		public static bool IsQuarry (ObjectType objType)
		{
			return objType >= ObjectType.Obj_Quarry01 && objType <= ObjectType.Obj_Quarry03;
		}
		public static bool IsMine (ObjectType objType)
		{
			return objType >= ObjectType.Obj_Mine01 && objType <= ObjectType.Obj_Mine03;
		}
		public static bool IsFarm (ObjectType objType)
		{
			// Four farm tiers are matched by equality, and GetUpgradeType handles any of them
			// before its suffix logic.
			return objType == ObjectType.Obj_Farm01 || objType == ObjectType.Obj_Farm02 || objType == ObjectType.Obj_Farm03 || objType == ObjectType.Obj_Farm04;
		}

		public static bool IsObstacle (ObjectType objType)
		{
			// An obstacle is anything accepted by the ten Obst_ family predicates named here, or
			// Obst_MovableObst. Obst_Bees is not among them and yields false.
			return IsObst_Bridge (objType) || IsObst_Pit (objType) || IsObst_Stone (objType) || IsObst_Swamp (objType) || IsObst_Wood (objType) ||
			IsObst_Multi_Stage (objType) || IsObst_Sleepyhead (objType) || IsObst_Troll (objType) || IsObst_Waterlily (objType) || IsObst_Fern (objType) || objType == ObjectType.Obst_MovableObst;
		}

		public static bool IsResource (ObjectType objType)
		{
			// Classifies by the declared enum name rather than by numeric value: a member counts
			// as a resource when its name starts with "Res_", so renaming or adding such a member
			// changes the result without touching this method. A value with no declared name
			// formats as digits and yields false.
			return objType.ToString ().StartsWith ("Res_");
		}

		/// <summary>
		/// These five single-value tests each pick out one Res_ member, and IsResource also accepts
		/// every one of them by prefix.
		/// </summary>
		public static bool IsFood (ObjectType objType)
		{
			return objType == ObjectType.Res_Food;
		}
		public static bool IsCoins (ObjectType objType)
		{
			return objType == ObjectType.Res_Coins;
		}
		public static bool IsWood (ObjectType objType)
		{
			return objType == ObjectType.Res_Wood;
		}
		public static bool IsStone (ObjectType objType)
		{
			return objType == ObjectType.Res_Stone;
		}
		public static bool IsGem (ObjectType objType)
		{
			return objType == ObjectType.Res_Gem;
		}

		/// <summary>
		/// The obstacle family tests from here on use equality only, so tier counts differ per
		/// family: four bridges, three stones, four woods, three swamps and three pits, with single
		/// members for fern, waterlily and multi-stage.
		/// </summary>
		public static bool IsObst_Bridge (ObjectType objType)
		{
			return objType == ObjectType.Obst_Bridge01 || objType == ObjectType.Obst_Bridge02 || objType == ObjectType.Obst_Bridge03 || objType == ObjectType.Obst_Bridge04;
		}
		public static bool IsObst_Fern (ObjectType objType)
		{
			return objType == ObjectType.Obst_Fern01;
		}
		public static bool IsObst_Waterlily (ObjectType objType)
		{
			return objType == ObjectType.Obst_Waterlily;
		}
		public static bool IsObst_Stone (ObjectType objType)
		{
			return objType == ObjectType.Obst_Stone01 || objType == ObjectType.Obst_Stone02 || objType == ObjectType.Obst_Stone03;
		}
		public static bool IsObst_Wood (ObjectType objType)
		{
			return objType == ObjectType.Obst_Wood01 || objType == ObjectType.Obst_Wood02 || objType == ObjectType.Obst_Wood03 || objType == ObjectType.Obst_Wood04;
		}
		public static bool IsObst_Multi_Stage (ObjectType objType)
		{
			return objType == ObjectType.Obst_multi_stage;
		}
		public static bool IsObst_Swamp (ObjectType objType)
		{
			return objType == ObjectType.Obst_Swamp01 || objType == ObjectType.Obst_Swamp02 || objType == ObjectType.Obst_Swamp03;
		}
		public static bool IsObst_Pit (ObjectType objType)
		{
			return objType == ObjectType.Obst_Pit01 || objType == ObjectType.Obst_Pit02 || objType == ObjectType.Obst_Pit03;
		}

		public static bool IsDeadTree (ObjectType objType)
		{
			return objType == ObjectType.Obj_DeadTree;
		}
		public static bool IsGrandmaHouse (ObjectType objType)
		{
			return objType == ObjectType.Obj_grandma_house;
		}
		public static bool IsFlowerMulti (ObjectType objType)
		{
			return objType == ObjectType.Obj_flower_multi;
		}
		public static bool IsBigPortal (ObjectType objType)
		{
			return objType == ObjectType.Obj_big_portal;
		}
		public static bool IsGardenTree (ObjectType objType)
		{
			return objType == ObjectType.Obj_GardenTree;
		}
		public static bool IsStoneheadge (ObjectType objType)
		{
			return objType == ObjectType.Obj_Stoneheadge;
		}
		public static bool IsMagicTree (ObjectType objType)
		{
			return objType == ObjectType.Obj_MagicTree;
		}
		public static bool IsObst_Bees (ObjectType objType)
		{
			return objType == ObjectType.Obst_Bees;
		}
		public static bool IsBeeHives (ObjectType objType)
		{
			return objType == ObjectType.Obj_Behives;
		}
		public static bool IsFishNet (ObjectType objType)
		{
			return objType == ObjectType.Obj_FishNet;
		}
		public static bool IsFlowerBed (ObjectType objType)
		{
			return objType == ObjectType.Obj_flower_bed;
		}
		public static bool IsFlowerDryBed (ObjectType objType)
		{
			return objType == ObjectType.Obj_flower_dry_bed;
		}
		public static bool IsTower (ObjectType objType)
		{
			return objType == ObjectType.Obj_Tower;
		}

		public static bool IsSwan (ObjectType objType)
		{
			return objType == ObjectType.Obj_swan;
		}

		public static bool IsSnow (ObjectType objType)
		{
			return objType == ObjectType.Obj_snow;
		}

		public static bool IsFinalHouse (ObjectType objType)
		{
			return objType == ObjectType.Obj_final_house;
		}

		public static bool IsFinalStatue (ObjectType objType)
		{
			return objType == ObjectType.Obj_final_statue;
		}

		public static bool IsShop (ObjectType objectType)
		{
			return objectType == ObjectType.Obj_shop;
		}

		public static bool IsCastle (ObjectType objType)
		{
			return objType == ObjectType.Obj_Castle;
		}
		public static bool IsStatue (ObjectType objType)
		{
			return objType == ObjectType.Obj_Statue;
		}
		public static bool IsWharf (ObjectType objType)
		{
			return objType == ObjectType.Obj_Wharf;
		}
		public static bool IsLeavesEffect (ObjectType objType)
		{
			return objType == ObjectType.Obj_LeavesEffect;
		}
		/// <summary>
		/// Tests the same Obst_Waterlily member as IsObst_Waterlily, so the two always agree.
		/// </summary>
		public static bool IsWaterlily (ObjectType objType)
		{
			return objType == ObjectType.Obst_Waterlily;
		}
		public static bool IsPortal (ObjectType objType)
		{
			// Two portal tiers exist, and GetUpgradeType turns Obj_Portal01 into Obj_Portal02.
			return objType == ObjectType.Obj_Portal01 || objType == ObjectType.Obj_Portal02;
		}

		public static bool IsCableway (ObjectType objType)
		{
			return objType == ObjectType.Obj_Cableway;
		}

		public static bool IsAltar (ObjectType objType)
		{
			return objType == ObjectType.Obj_Altar;
		}

		public static bool IsWaterColumn (ObjectType objType)
		{
			return objType == ObjectType.Obj_WaterColumn;
		}

		public static bool IsWell (ObjectType objType)
		{
			return objType == ObjectType.Obj_Well;
		}

		public static bool IsProductionBuilding (ObjectType objType)
		{
			// Production buildings here are mills, mines, quarries and sawmills only. Farms are
			// not included, and GetUpgradeType handles them before its family gate.
			return IsMill (objType) || IsMine (objType) || IsQuarry (objType) || IsSawmill (objType);
		}

		public static bool IsHall (ObjectType objType)
		{
			return objType == ObjectType.Obj_Hall;
		}
		public static bool IsGremlin (ObjectType objType)
		{
			// The gremlin and chest types use kObject_Enemy_ members and belong to none of the
			// families tested above.
			return objType == ObjectType.kObject_Enemy_Gremlin;
		}
		public static bool IsChest (ObjectType objType)
		{
			return objType == ObjectType.kObject_Enemy_Chest;
		}

		public static bool IsObst_Sleepyhead (ObjectType objType)
		{
			return objType == ObjectType.Obst_Slepyhead;
		}
		public static bool IsObst_Troll (ObjectType objType)
		{
			return objType == ObjectType.Obst_Troll;
		}
			

		/// <summary>
		/// Returns the next tier of an upgradable object, or Obj_None when there is none. Farms
		/// short-circuit, while other types must pass the family gate; the last two characters of
		/// the enum name are then read as the tier and bumped. For example, Obj_Mill02 gives the
		/// head "Obj_Mill" and tier 2, so the new name "Obj_Mill03" is declared and returned.
		/// Obj_Mill03 builds "Obj_Mill04", and unless that name is declared the result is Obj_None.
		/// </summary>
		public static ObjectType GetUpgradeType (ObjectType type)
		{
			// Every farm tier, Obj_Farm01 included, maps to Obj_Farm01, so farms never climb tiers
			// through this method.
			if (IsFarm (type))
			{
				return ObjectType.Obj_Farm01;
			}
			// Types outside these eight families return Obj_None before any string work, so suffix
			// parsing is only tried on family members.
			if (!IsHouse (type) && !IsFiremanHouse (type) && !IsWizardHouse (type) && !IsProductionBuilding (type) && !IsHumoristHouse (type) && !IsDevocote (type) && !IsPortal (type) && !IsSheepfold (type))
			{
				return ObjectType.Obj_None;
			}


			string s = type.ToString ();
			// Splits a name such as "Obj_Portal01" into the head "Obj_Portal" and the suffix "01".
			string lastTwo = s.Substring (s.Length - 2, 2);
			string headWithoutLastTwo = s.Substring (0, s.Length - 2);
			int lastNum = 0;
			// If the last two characters are not a number, the name carries no tier and Obj_None
			// is returned.
			if (!int.TryParse (lastTwo, out lastNum))
			{
				return ObjectType.Obj_None;
			}

			ObjectType resObjectType = ObjectType.Obj_None;
			lastNum++;
			// D2 pads the bumped tier to two digits: "01" parses to 1, becomes 2 and is written as
			// "02", so the rebuilt name matches the declared spelling.
			string newTypeStr = headWithoutLastTwo + lastNum.ToString ("D2");
			// IsDefined with a string does an exact, case-sensitive name match, so the lowercase
			// Obj_devocote names still work because the head is kept as is. A missing next tier
			// leaves Obj_None instead of reaching Enum.Parse, which would throw on an unknown
			// name.
			if (Enum.IsDefined (typeof (ObjectType), newTypeStr))
			{
				resObjectType = (ObjectType)Enum.Parse (typeof (ObjectType), newTypeStr);
			}


			return resObjectType;
		}

		/// <summary>
		/// Returns its argument unchanged, so stored type numbers pass through as they are.
		/// </summary>
		public static int UpdateObjType (int oldObjType)
		{
			return oldObjType;
		}



		/// <summary>
		/// Maps an object type to a string key through a flat switch. Keys are not unique:
		/// Obj_DeadTree and Obj_FishNet share one, as do Obj_GardenTree and Obj_Statue, and
		/// Obj_Wharf, Obj_big_portal and Obst_MovableObst. Editing a key string therefore changes
		/// every type that uses it.
		/// </summary>
		public static string ObjectTypeToInfoName (ObjectType objType)
		{
			switch (objType)
			{
				// Building places get an explicit empty key, which is the same result as the
				// fallback at the end.
				case ObjectType.Obj_BuildingPlace: return "";

				case ObjectType.Obj_Hall: return "game_hnt_goal_object07";

				case ObjectType.Obj_House01: return "game_hnt_build01_upgrade01";
				case ObjectType.Obj_House02: return "game_hnt_build01_upgrade02";
				case ObjectType.Obj_House03: return "game_hnt_build01_upgrade03";

				case ObjectType.Obj_WizardHouse01: return "game_hnt_build02_upgrade01";
				case ObjectType.Obj_WizardHouse02: return "game_hnt_build02_upgrade02";
				case ObjectType.Obj_WizardHouse03: return "game_hnt_build02_upgrade03";

				case ObjectType.Obj_FiremanHouse01: return "game_hnt_build03_upgrade01";
				case ObjectType.Obj_FiremanHouse02: return "game_hnt_build03_upgrade02";
				case ObjectType.Obj_FiremanHouse03: return "game_hnt_build03_upgrade03";

				case ObjectType.Obj_HumoristHouse01: return "game_gnt_build09_upgrade01";
				case ObjectType.Obj_HumoristHouse02: return "game_gnt_build09_upgrade02";
				case ObjectType.Obj_HumoristHouse03: return "game_gnt_build09_upgrade03";

				case ObjectType.Obj_Mill01: return "game_hnt_build04_upgrade01";
				case ObjectType.Obj_Mill02: return "game_hnt_build04_upgrade02";
				case ObjectType.Obj_Mill03: return "game_hnt_build04_upgrade03";

				// Obj_devocote01 has its own key, while tiers 02 and 03 reuse goal_txt_goal66, the
				// key TaskToString also returns for the devocote tasks.
				case ObjectType.Obj_devocote01: return "game_hnt_goal_object666_1";
				case ObjectType.Obj_devocote02: return "goal_txt_goal66";
				case ObjectType.Obj_devocote03: return "goal_txt_goal66";

				case ObjectType.Obj_Sawmill01: return "game_hnt_build05_upgrade01";
				case ObjectType.Obj_Sawmill02: return "game_hnt_build05_upgrade02";
				case ObjectType.Obj_Sawmill03: return "game_hnt_build05_upgrade03";

				case ObjectType.Obj_Quarry01: return "game_hnt_build06_upgrade01";
				case ObjectType.Obj_Quarry02: return "game_hnt_build06_upgrade02";
				case ObjectType.Obj_Quarry03: return "game_hnt_build06_upgrade03";

				case ObjectType.Obj_Mine01: return "game_hnt_build07_upgrade01";
				case ObjectType.Obj_Mine02: return "game_hnt_build07_upgrade02";
				case ObjectType.Obj_Mine03: return "game_hnt_build07_upgrade03";

				// Farm keys are offset from the farm tiers: Obj_Farm01 gets the build-area key,
				// and Farm02 to Farm04 get version01 to version03.
				case ObjectType.Obj_Farm01: return "game_hnt_build_area08";
				case ObjectType.Obj_Farm02: return "game_hnt_build08_version01";
				case ObjectType.Obj_Farm03: return "game_hnt_build08_version02";
				case ObjectType.Obj_Farm04: return "game_hnt_build08_version03";

				case ObjectType.Obj_DeadTree: return "game_hnt_goal_object01";
				case ObjectType.Obj_GardenTree: return "game_hnt_goal_object02";
				case ObjectType.Obj_Stoneheadge: return "game_hnt_goal_object03";
				case ObjectType.Obj_WaterColumn: return "game_hnt_goal_object09";
				case ObjectType.Obj_MagicTree: return "game_hnt_goal_object05";

				case ObjectType.Obj_Behives: return "game_hnt_obstacle10";
				case ObjectType.Obj_FishNet: return "game_hnt_goal_object01";

				case ObjectType.Obj_Tower: return "game_hnt_goal_object08";
				case ObjectType.Obj_Wharf: return "game_hnt_goal_object11";
				case ObjectType.Obj_Portal01: return "game_hnt_portal_grade";
				case ObjectType.Obj_Portal02: return "game_hnt_portal";

				case ObjectType.Obj_big_portal: return "game_hnt_goal_object11";
				case ObjectType.Obj_grandma_house: return "game_hnt_goal_object11_1";
				case ObjectType.Obj_mushroom_house: return "game_hnt_mushroom";
				case ObjectType.Obj_final_house: return "game_hnt_goal_object668";
				case ObjectType.Obj_shop: return "game_hnt_goal_object673";
				case ObjectType.Obj_snow: return "game_hnt_goal_object671";
				case ObjectType.Obj_final_statue: return "game_hnt_goal_object670";
				case ObjectType.Obj_swan: return "game_hnt_goal_object672";

				case ObjectType.Obj_Altar: return "game_hnt_goal_object17";
				case ObjectType.Obst_Waterlily: return "game_hnt_obstacle07";
				case ObjectType.Obst_Bees: return "game_hnt_obstacle05";

				case ObjectType.Obst_Stone01: return "game_hnt_resourceobstacle01_upgrade01";
				case ObjectType.Obst_Stone02: return "game_hnt_resourceobstacle01_upgrade02";
				case ObjectType.Obst_Stone03: return "game_hnt_resourceobstacle01_upgrade03";
				case ObjectType.Obst_Wood01: return "game_hnt_resourceobstacle02_upgrade01";
				case ObjectType.Obst_Wood02: return "game_hnt_resourceobstacle02_upgrade02";
				case ObjectType.Obst_Wood03: return "game_hnt_resourceobstacle02_upgrade03";
				case ObjectType.Obst_Wood04: return "game_hnt_resourceobstacle02_upgrade04";

				case ObjectType.Obst_Swamp01: return "game_hnt_obstacle01_upgrade01";
				case ObjectType.Obst_Swamp02: return "game_hnt_obstacle01_upgrade02";
				case ObjectType.Obst_Swamp03: return "game_hnt_obstacle01_upgrade03";
				case ObjectType.Obst_Pit01: return "game_hnt_obstacle02_upgrade01";
				case ObjectType.Obst_Pit02: return "game_hnt_obstacle02_upgrade02";
				case ObjectType.Obst_Pit03: return "game_hnt_obstacle02_upgrade03";

				case ObjectType.Obst_Bridge01: return "game_hnt_obstacle01";
				case ObjectType.Obst_Bridge02: return "game_hnt_obstacle02";
				case ObjectType.Obst_Bridge03: return "game_hnt_obstacle03";
				case ObjectType.Obst_Bridge04: return "game_hnt_obstacle04";

				case ObjectType.Res_Food: return "game_hnt_resources01";
				case ObjectType.Res_Wood: return "game_hnt_resources02";
				case ObjectType.Res_Stone: return "game_hnt_resources03";
				case ObjectType.Res_Gem: return "game_hnt_resources04";
				case ObjectType.Res_Coins: return "game_hnt_resources05";

				case ObjectType.Obj_Statue: return "game_hnt_goal_object02";
				case ObjectType.Obj_Cableway: return "game_hnt_monorail";

				case ObjectType.Obst_Troll: return "game_hnt_obstacle08";
				case ObjectType.Obst_Slepyhead:
					// This is the only case that reads outside state. Below level 11 it gives
					// obstacle06 and from 11 to 20 it gives obstacle11; from 21 on it alternates
					// by parity, with odd levels getting obstacle11 and even levels obstacle06.
					// For example, level 5 gives 06, 15 gives 11, 21 gives 11 and 22 gives 06.
					if (Player.I.RealLevel < 11)
					{
						return "game_hnt_obstacle06";
					}
					if (Player.I.RealLevel < 21)
					{
						return "game_hnt_obstacle11";
					}
					if (Player.I.RealLevel % 2 != 0)
					{
						return "game_hnt_obstacle11";
					}
					return "game_hnt_obstacle06";
				case ObjectType.Obj_Castle: return "game_hnt_goal_object10";

				case ObjectType.Obst_MovableObst: return "game_hnt_goal_object11";

				case ObjectType.Obj_Sheep: return "game_hnt_goal_object666";
				case ObjectType.Obj_Sheepfold01: return "game_hnt_goal_object667";

				case ObjectType.Obj_Well: return "game_hnt_goal_object03";


				case ObjectType.Obst_multi_stage:
					return "game_hnt_goal_object669";

				case ObjectType.Obj_flower_bed: return "game_hnt_goal_object04";
				case ObjectType.Obj_flower_dry_bed: return "game_hnt_goal_object05";
				case ObjectType.Obj_flower_multi: return "game_hnt_goal_object06";
			}
			// Unlisted types, such as Obst_Fern01, Obj_Sheepfold02 or kObject_Enemy_Gremlin, end
			// here, so callers get "" as the no-key value.
			return "";
		}

		/// <summary>
		/// Casts without a range check, so a number that names no TaskType falls to the default
		/// case and returns an empty string.
		/// </summary>
		public static string TaskToString (int task)
		{
			return TaskToString ((TaskType)task);
		}

		public static string TaskToString (TaskType task)
		{
			// Unmatched tasks return an empty string, and having the default label first has no
			// effect on matching. Several tasks share a key, so editing one key string affects
			// each task that returns it.
			switch (task)
			{
				default:
					return "";

				case TaskType.gather_food:
					return "goal_txt_goal01";

				case TaskType.gather_wood:
					return "goal_txt_goal02";

				case TaskType.gather_stone:
					return "goal_txt_goal03";
				
				case TaskType.gather_gem:
					return "goal_txt_goal04";


				case TaskType.build_worker_house01:
					return "goal_txt_goal05";
				
				case TaskType.build_worker_house02:
					return "goal_txt_goal06";
				
				case TaskType.build_worker_house03:
					return "goal_txt_goal07";


				case TaskType.build_wizard_house01:
					return "goal_txt_goal08";
				
				case TaskType.build_wizard_house02:
					return "goal_txt_goal09";
				
				case TaskType.build_wizard_house03:
					return "goal_txt_goal10";


				case TaskType.build_fireman_house01:
					return "goal_txt_goal11";
				
				case TaskType.build_fireman_house02:
					return "goal_txt_goal12";
				
				case TaskType.build_fireman_house03:
					return "goal_txt_goal13";


				case TaskType.build_mill01:
					return "goal_txt_goal14";
				
				case TaskType.build_mill02:
					return "goal_txt_goal15";
				
				case TaskType.build_mill03:
					return "goal_txt_goal16";


				case TaskType.build_sawmill01:
					return "goal_txt_goal17";
				
				case TaskType.build_sawmill02:
					return "goal_txt_goal18";
				
				case TaskType.build_sawmill03:
					return "goal_txt_goal19";


				case TaskType.build_quarry01:
					return "goal_txt_goal20";
				
				case TaskType.build_quarry02:
					return "goal_txt_goal21";
				
				case TaskType.build_quarry03:
					return "goal_txt_goal22";


				case TaskType.build_mine01:
					return "goal_txt_goal23";
				
				case TaskType.build_mine02:
					return "goal_txt_goal24";
				
				case TaskType.build_mine03:
					return "goal_txt_goal25";


				case TaskType.remove_stone:
					return "goal_txt_goal26";
				
				case TaskType.remove_wood:
					return "goal_txt_goal27";
				
				// remove_snowdrift and restore_lotus both return goal_txt_goal52.
				case TaskType.remove_snowdrift:
					return "goal_txt_goal52";
				
				case TaskType.remove_swamp:
					return "goal_txt_goal28";
				
				case TaskType.remove_pit:
					return "goal_txt_goal29";
				
				case TaskType.build_bridge:
					return "goal_txt_goal30";
				

				case TaskType.move_big_stone:
					return "goal_txt_goal31";
				
				case TaskType.take_seed:
					return "goal_txt_goal32";
				
				case TaskType.restore_beehive:
					return "goal_txt_goal33";
				
				// enable_portal and restore_net share goal_txt_goal34.
				case TaskType.enable_portal:
					return "goal_txt_goal34";
				
				case TaskType.restore_wharf:
					return "goal_txt_goal35";
				
				case TaskType.feed_fire:
					return "goal_txt_goal36";
				

				case TaskType.plant_tree:
					return "goal_txt_goal37";
					
				case TaskType.plant_tree01:
					return "goal_txt_goal38";
					
				case TaskType.plant_tree02:
					return "goal_txt_goal39";
					
				case TaskType.plant_tree03:
					return "goal_txt_goal40";
					
				case TaskType.plant_tree04:
					return "goal_txt_goal41";
					
				case TaskType.plant_tree05:
					return "goal_txt_goal42";
					
				case TaskType.plant_tree06:
					return "goal_txt_goal43";
					
				case TaskType.plant_tree07:
					return "goal_txt_goal44";
					
				case TaskType.restore_tree:
					return "goal_txt_goal45";
				

				// plant_waterlily and grade_final_statue share goal_txt_goal46.
				case TaskType.plant_waterlily:
					return "goal_txt_goal46";
				

				case TaskType.build_megalith:
					return "goal_txt_goal47";

				case TaskType.restore_farm:
					return "goal_txt_goal79";

				case TaskType.burn_signal_fire:
					return "goal_txt_goal49";

				case TaskType.restore_net:
					return "goal_txt_goal34";

				case TaskType.restore_lotus:
					return "goal_txt_goal52";

				case TaskType.restore_altar:
					return "goal_txt_goal53";

				case TaskType.plant_big_tree:
					return "goal_txt_goal54";

				case TaskType.restore_well:
					return "goal_txt_goal55";

				case TaskType.set_table:
					return "goal_txt_goal56";

				// turn_on_scene and restore_castle share goal_txt_goal57.
				case TaskType.turn_on_scene:
					return "goal_txt_goal57";

				case TaskType.build_statue:
					return "goal_txt_goal60";

				case TaskType.build_cableway:
					return "goal_txt_goal61";

				case TaskType.remove_troll:
					return "goal_txt_goal59";


				case TaskType.restore_castle:
					return "goal_txt_goal57";

				case TaskType.build_humorist_house01:
					return "goal_txt_goal62";
				case TaskType.build_humorist_house02:
					return "goal_txt_goal63";
				case TaskType.build_humorist_house03:
					return "goal_txt_goal64";

				case TaskType.catch_sheep:
					return "goal_txt_goal68";
				case TaskType.restore_sheepfold:
					return "goal_txt_goal67";
				
				// All three devocote tasks return the same key regardless of tier.
				case TaskType.build_devocote03:
					return "goal_txt_goal66";
				case TaskType.build_devocote01:
					return "goal_txt_goal66";
				case TaskType.build_devocote02:
					return "goal_txt_goal66";

				case TaskType.activate_well:
					return "goal_txt_goal69";

				case TaskType.grade_big_portal:
					return "goal_txt_goal70";

				case TaskType.grade_grandma_house:
					return "goal_txt_goal71";

				case TaskType.grade_mushroom_house:
					return "goal_txt_goal72";

				case TaskType.grade_final_house:
					return "goal_txt_goal73";

				case TaskType.grade_final_statue:
					return "goal_txt_goal46";

				case TaskType.grade_flower_altar:
					return "goal_txt_goal74";


				case TaskType.restore_flower01:
					return "goal_txt_goal75";

				case TaskType.gather_coins:
					return "goal_txt_goal76";

				case TaskType.restore_dry_flower:
					return "goal_txt_goal77";

				case TaskType.restore_multi_flower:
					return "goal_txt_goal78";

				case TaskType.grade_swan:
					return "goal_txt_goal51";

				case TaskType.grade_shop:
					return "goal_txt_goal80";

				case TaskType.grade_snow:
					return "goal_txt_goal50";

			}
		}

		//Key_name -key first  description
		public static void GetTrophieStrings (int type, out string title, out string body)
		{
			// Casts the int straight to AchievementType, so an undefined value matches no case and
			// leaves both outputs empty.
			GetTrophieStrings ((AchievementType)type, out title, out body);
		}

		//Key_name -key first  description
		public static void GetTrophieStrings (AchievementType type, out string title, out string body)
		{
			// Both outputs are set before the switch so every path assigns them, as out parameters
			// require. Unlisted achievements therefore come back as two empty strings.
			title = "";
			body = "";
			// Each case pairs a _name key with a _description key that carry the same goal number.
			// The numbers do not follow case order; for example, Cleaner uses goal15 while
			// CarMechanic uses goal14.
			switch (type)
			{
				case AchievementType.Cleaner : 
					{
						title = "achievements_txt_goal15_name";
						body = "achievements_txt_goal15_description";
						break;
					}	
				case AchievementType.CarMechanic : 
					{
						title = "achievements_txt_goal14_name";
						body = "achievements_txt_goal14_description";
						break;
					}	
				case AchievementType.Builder : 
					{
						title = "achievements_txt_goal16_name";
						body = "achievements_txt_goal16_description";
						break;
					}	
				case AchievementType.BirdStorm : 
					{
						title = "achievements_txt_goal08_name";
						body = "achievements_txt_goal08_description";
						break;
					}	
				case AchievementType.Secret : 
					{
						title = "achievements_txt_goal01_name";
						body = "achievements_txt_goal01_description";
						break;
					}
				case AchievementType.FirstSecret :
					{
						title = "achievements_txt_goal02_name";
						body = "achievements_txt_goal02_description";
						break;
					}	
				case AchievementType.SecondSecret :
					{
						title = "achievements_txt_goal03_name";
						body = "achievements_txt_goal03_description";
						break;
					}	
				case AchievementType.ThirdSecret :
					{
						title = "achievements_txt_goal04_name"; 
						body = "achievements_txt_goal04_description";
						break;
					}
				case AchievementType.FourthSecret :
					{
						title = "achievements_txt_goal05_name";

						body = "achievements_txt_goal05_description";
						break;
					}	
				case AchievementType.FifthSecret :
					{
						title = "achievements_txt_goal06_name"; 
						body = "achievements_txt_goal06_description";
						break;
					}	
				case AchievementType.KeeperSecret :
					{
						title = "achievements_txt_goal07_name";
						body = "achievements_txt_goal07_description";
						break;
					}
				case AchievementType.KeepThief :
					{
						title = "achievements_txt_goal09_name";
						body = "achievements_txt_goal09_description";
						break;
					}	
				case AchievementType.JetThrust :
					{
						title = "achievements_txt_goal27_name";
						body = "achievements_txt_goal27_description";
						break;
					}	
				case AchievementType.Overtime : 
					{
						title = "achievements_txt_goal28_name";
						body = "achievements_txt_goal28_description";
						break;
					}	
				case AchievementType.Festival : 
					{
						title = "achievements_txt_goal22_name";
						body = "achievements_txt_goal22_description";
						break;
					}	
				case AchievementType.Caretaker : 
					{
						title = "achievements_txt_goal33_name";
						body = "achievements_txt_goal33_description";
						break;
					}	
				case AchievementType.Pilot : 
					{
						title = "achievements_txt_goal25_name";
						body = "achievements_txt_goal25_description";
						break;
					}	
				case AchievementType.RedSheep : 
					{
						title = "achievements_txt_goal29_name";
						body = "achievements_txt_goal29_description";
						break;
					}
				case AchievementType.Architect :
					{
						title = "achievements_txt_goal24_name";
						body = "achievements_txt_goal24_description";
						break;
					}	
				case AchievementType.Expert01 :
					{
						title = "achievements_txt_goal19_name";
						body = "achievements_txt_goal19_description";
						break;
					}	
				case AchievementType.Expert02 :
					{
						title = "achievements_txt_goal20_name";
						body = "achievements_txt_goal20_description";
						break;
					}	
				case AchievementType.Expert03 :
					{
						title = "achievements_txt_goal21_name";
						body = "achievements_txt_goal21_description";
						break;
					}
				case AchievementType.AllTrophies : 
					{
						title = "achievements_txt_goal26_name";
						body = "achievements_txt_goal26_description";
						break;
					}	
				case AchievementType.Scout : 
					{
						title = "achievements_txt_goal10_name";
						body = "achievements_txt_goal10_description";
						break;
					}	
				case AchievementType.Conductor :
					{
						title = "achievements_txt_goal23_name";
						body = "achievements_txt_goal23_description";
						break;
					}	
				case AchievementType.Hunter :
					{
						title = "achievements_txt_goal18_name";
						body = "achievements_txt_goal18_description";
						break;
					}	
				case AchievementType.Plumber :
					{
						title = "achievements_txt_goal13_name";
						body = "achievements_txt_goal13_description";
						break;
					}		
				case AchievementType.Spy :
					{
						title = "achievements_txt_goal35_name";
						body = "achievements_txt_goal35_description";
						break;
					}
				case AchievementType.Agent107 :
					{
						title = "achievements_txt_goal11_name";
						body = "achievements_txt_goal11_description";
						break;
					}	
				case AchievementType.Pests :
					{
						title = "achievements_txt_goal12_name";
						body = "achievements_txt_goal12_description";
						break;
					}	
				case AchievementType.SeaWolf :
					{
						title = "achievements_txt_goal34_name";
						body = "achievements_txt_goal34_description";
						break;
					}
			}
		}
	}
}
