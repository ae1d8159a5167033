/*
 * Builds the floating hint panel for a map object the player points at. ShowInfoPanel switches on
 * the object's type and, for many types, on whether it is restored, activated or destroyed. It
 * then hands the object to one of the label builders, which pick localization keys and call
 * InfoPanel. InfoPanel hides the previous panel and moves the shared container next to the object.
 * It reads the available action and its cost from GameLogicManager and the reward from
 * ObjectsDataManager or GameLogicManager. Then it chooses a panel variant by how many resource
 * kinds are needed. The need and give amounts, action and counter are fields overwritten on every
 * call, and currShowedPanel records the one panel that HideInfoPanel will close.
 */
using Assets.Scripts.Objects.MapObjects;
using GnomesGarden.Objects.MapObjects;
using UnityEngine;

namespace TimeManagerEngine
{
    public class InfoPanelManager : wqLocalSingletonBehaviour<InfoPanelManager>
    {
        /// <summary>
        /// SetPosition moves this transform to place the hint, keeping its own z so only x and y
        /// change.
        /// </summary>
        public Transform panelsContainer;
        /// <summary>
        /// Indexed by the number of resource kinds with a nonzero need: panels[0] shows only a
        /// title, and panels[n] shows n needed kinds, so the array must reach the largest such
        /// count that can occur.
        /// </summary>
        public InfoPanel[] panels;
        /// <summary>
        /// Panel last shown by InfoPanel, or null after HideInfoPanel.
        /// </summary>
        private InfoPanel currShowedPanel;
        /// <summary>
        /// Action used for the cost lookup; InfoPanel may switch it to Act_Res_Product for
        /// obstacles that another object produced.
        /// </summary>
        private ActionType objAction;
        private Vector3 pos = Vector3.zero;
        /// <summary>
        /// Added after the horizontal adjustment, lifting the hint 120 units above the object.
        /// </summary>
        private Vector3 panelOffset = new Vector3(0, 120, 0);
        /// <summary>
        /// Loop index kept as a field and reset by each InfoPanel call.
        /// </summary>
        private int i;
        /// <summary>
        /// Need and give amounts are cleared at the start of every InfoPanel call instead of being
        /// reallocated.
        /// </summary>
        private ResourcesAmount resNeed = new ResourcesAmount();
        private ResourcesAmount resGive = new ResourcesAmount();
        /// <summary>
        /// Count of resource kinds with a nonzero need; it selects the entry in panels.
        /// </summary>
        private int counter;

        /// <summary>
        /// Types that match no case, and those grouped in the last case, show nothing and also
        /// leave any visible panel open, because only InfoPanel hides the previous one.
        /// </summary>
        public void ShowInfoPanel(BaseMapObject obj)
        {
            switch (obj.ObjectType)
            {
                case ObjectType.Obj_Sheep:
                    ShowInfoSheep(obj);
                    break;

                case ObjectType.Obj_BuildingPlace:
                    InfoBuild(obj);
                    break;

                case ObjectType.Obj_House01:
                case ObjectType.Obj_House02:
                case ObjectType.Obj_WizardHouse01:
                case ObjectType.Obj_WizardHouse02:
                case ObjectType.Obj_FiremanHouse01:
                case ObjectType.Obj_FiremanHouse02:
                case ObjectType.Obj_Mill01:
                case ObjectType.Obj_Mill02:
                case ObjectType.Obj_Sawmill01:
                case ObjectType.Obj_Sawmill02:
                case ObjectType.Obj_Quarry01:
                case ObjectType.Obj_Quarry02:
                case ObjectType.Obj_Mine01:
                case ObjectType.Obj_Mine02:
                case ObjectType.Obj_HumoristHouse01:
                case ObjectType.Obj_HumoristHouse02:
                case ObjectType.Obj_devocote01:
                case ObjectType.Obj_devocote02:
                    InfoBuild(obj);
                    break;

                case ObjectType.Obj_Sheepfold01:
                    // A sheepfold shows its build hint only until it is restored, and after that
                    // it shows nothing.
                    if (!(obj as Sheepfold).isRestored)
                        InfoBuild(obj);

                    break;

                case ObjectType.Obj_Portal01:
                    if (!(obj as Portal).Activated)
                        InfoNotGiveResources(obj);

                    break;

                case ObjectType.Obj_House03:
                case ObjectType.Obj_WizardHouse03:
                case ObjectType.Obj_FiremanHouse03:
                case ObjectType.Obj_Mill03:
                case ObjectType.Obj_Sawmill03:
                case ObjectType.Obj_Quarry03:
                case ObjectType.Obj_Mine03:
                case ObjectType.Obj_HumoristHouse03:
                    InfoUpgrade(obj);
                    break;

                case ObjectType.Obj_Farm01:
                case ObjectType.Obj_Farm02:
                case ObjectType.Obj_Farm03:
                case ObjectType.Obj_Farm04:
                    // A destroyed farm shows what rebuilding costs, while a working farm shows
                    // what it yields.
                    if ((obj as Farm).isDestroyed)
                        InfoBuild(obj);
                    else
                        InfoGiveResources(obj);

                    break;

                case ObjectType.Obst_Stone01:
                case ObjectType.Obst_Stone02:
                case ObjectType.Obst_Stone03:
                case ObjectType.Obst_Wood01:
                case ObjectType.Obst_Wood02:
                case ObjectType.Obst_Wood03:
                case ObjectType.Obst_multi_stage:
                case ObjectType.Obst_Wood04:
                    InfoGiveResources(obj);
                    break;

                case ObjectType.Obst_Swamp01:
                case ObjectType.Obst_Swamp02:
                case ObjectType.Obst_Swamp03:
                case ObjectType.Obst_Pit01:
                case ObjectType.Obst_Pit02:
                case ObjectType.Obst_Pit03:
                case ObjectType.Obst_Bridge01:
                case ObjectType.Obst_Bridge02:
                case ObjectType.Obst_Bridge03:
                case ObjectType.Obst_Bridge04:
                case ObjectType.Obst_Slepyhead:
                case ObjectType.Obst_Waterlily:
                case ObjectType.Obst_Troll:
                case ObjectType.Obst_Fern01:
                case ObjectType.Obst_MovableObst:
                    InfoNotGiveResources(obj);
                    break;

                case ObjectType.Res_Food:
                case ObjectType.Res_Wood:
                case ObjectType.Res_Stone:
                case ObjectType.Res_Gem:
                case ObjectType.Res_Coins:
                    InfoGiveResources(obj);
                    break;

                case ObjectType.Obj_DeadTree:
                    if (!(obj as DeadTree).isRestored)
                        InfoNotGiveResources(obj);

                    break;

                case ObjectType.Obj_Castle:
                    if (!(obj as Castle).isRestore)
                        InfoNotGiveResources(obj);

                    break;

                case ObjectType.Obj_GardenTree:
                    // The garden tree shows a hint in every state except tree.
                    if ((obj as GardenTree).state != GardenTree.State.tree)
                        InfoNotGiveResources(obj);

                    break;

                case ObjectType.Obj_Stoneheadge:
                    if (!(obj as Stoneheadge).isRestore)
                        InfoNotGiveResources(obj);

                    break;

                case ObjectType.Obj_WaterColumn:
                case ObjectType.Obj_Well:
                    // Both Obj_WaterColumn and Obj_Well are read as WaterColumn: a destroyed one
                    // gets the no-reward hint and an intact one the build hint.
                    if ((obj as WaterColumn).isDestroyed)
                        InfoNotGiveResources(obj);
                    else
                        InfoBuild(obj);

                    break;

                case ObjectType.Obj_MagicTree:
                    if (!(obj as MagicTree).isRestore)
                        InfoNotGiveResources(obj);

                    break;

                case ObjectType.Obj_Behives:
                    if (!(obj as Beehives).isRestore)
                        InfoNotGiveResources(obj);

                    break;

                case ObjectType.Obj_FishNet:
                case ObjectType.Obj_flower_bed:
                case ObjectType.Obj_flower_dry_bed:
                    // The fish net and both flower bed types are read as FishNet.
                    if (!(obj as FishNet).isRestore)
                        InfoNotGiveResources(obj);

                    break;

                case ObjectType.Obj_Tower:
                    if (!(obj as Tower).isRestore)
                        InfoNotGiveResources(obj);

                    break;

                case ObjectType.Obj_Portal02:
                    if (!(obj as Portal).Activated)
                        InfoNotGiveResources(obj);

                    break;

                case ObjectType.Obj_shop:
                case ObjectType.Obj_swan:
                case ObjectType.Obj_snow:
                    InfoNotGiveResources(obj);
                    break;

                case ObjectType.Obj_big_portal:
                case ObjectType.Obj_grandma_house:
                case ObjectType.Obj_mushroom_house:
                case ObjectType.Obj_final_house:
                case ObjectType.Obj_flower_multi:
                case ObjectType.Obj_final_statue:
                    // These objects show a hint until they reach their highest state.
                    if (!(obj as HighGradableObject).HighestState)
                        InfoNotGiveResources(obj);

                    break;

                case ObjectType.Obj_Cableway:
                    if (!(obj as Cableway).isRestore)
                        InfoNotGiveResources(obj);

                    break;

                case ObjectType.Obj_Wharf:
                    if (!(obj as Wharf).isRestore)
                        InfoNotGiveResources(obj);

                    break;

                case ObjectType.Obj_Altar:
                    InfoNotGiveResources(obj);
                    break;

                case ObjectType.Obj_Statue:
                    if (!(obj as Statue).isRestore)
                        InfoNotGiveResources(obj);

                    break;

                // These types show no hint, which gives the same result as falling out of the
                // switch.
                case ObjectType.Obj_Hall:
                case ObjectType.Obst_Bees:
                case ObjectType.kObject_Enemy_Gremlin:
                case ObjectType.Obj_LeavesEffect:
                case ObjectType.kObject_Enemy_Chest:
                case ObjectType.Obj_devocote03:
                case ObjectType.Obj_Sheepfold02:
                case ObjectType.Obj_Hidden:
                case ObjectType.Obj_flower_altar:

                    break;
            };
        }

        public void ShowInfoSheep(BaseMapObject obj)
        {
            // The sheep hint appears only while no sheepfold in the list is restored, and unlike
            // the other calls it passes literal text instead of localization keys.
            BaseMapObject restoredSheepfold = wqLocalSingletonBehaviour<ObjectsManager>.I.sheepFolds.Find(p => p.isRestored == true);
            if (restoredSheepfold == null)
            {
                InfoPanel(obj, "Oвца", "Отогнать: ", "");
            }
        }

        public void HideInfoPanel()
        {
            // Does nothing when no panel is tracked, so calling it repeatedly is harmless.
            if (currShowedPanel != null)
            {
                currShowedPanel.Hide();
                currShowedPanel = null;
            }
        }

        private void InfoBuild(BaseMapObject obj)
        {
            // A building place takes its title from the type it will become. Mill01 and devocote01
            // share one title key. Any target not listed falls to the default, which names the
            // place by its own type, Obj_BuildingPlace, rather than by its target.
            if (obj.ObjectType == ObjectType.Obj_BuildingPlace)
                switch ((obj as BuildingArea).objToBuild)
                {
                    case ObjectType.Obj_House01:
                        InfoPanel(obj, "game_hnt_build_area01", "game_hnt_build", "game_hnt_give");
                        break;

                    case ObjectType.Obj_WizardHouse01:
                        InfoPanel(obj, "game_hnt_build_area02", "game_hnt_build", "game_hnt_give");
                        break;

                    case ObjectType.Obj_FiremanHouse01:
                        InfoPanel(obj, "game_hnt_build_area03", "game_hnt_build", "game_hnt_give");
                        break;

                    case ObjectType.Obj_Mill01:
                        InfoPanel(obj, "game_hnt_build_area04", "game_hnt_build", "game_hnt_give");
                        break;

                    case ObjectType.Obj_devocote01:
                        InfoPanel(obj, "game_hnt_build_area04", "game_hnt_build", "game_hnt_give");
                        break;

                    case ObjectType.Obj_Sawmill01:
                        InfoPanel(obj, "game_hnt_build_area05", "game_hnt_build", "game_hnt_give");
                        break;

                    case ObjectType.Obj_Quarry01:
                        InfoPanel(obj, "game_hnt_build_area06", "game_hnt_build", "game_hnt_give");
                        break;

                    case ObjectType.Obj_Mine01:
                        InfoPanel(obj, "game_hnt_build_area07", "game_hnt_build", "game_hnt_give");
                        break;

                    case ObjectType.Obj_HumoristHouse01:
                        InfoPanel(obj, "game_hnt_build_area09", "game_hnt_build", "game_hnt_give");
                        break;

                    default:
                        InfoPanel(obj, GameConsts.ObjectTypeToInfoName(obj.ObjectType), "game_hnt_build", "game_hnt_give");
                        break;
                }
            else
                InfoPanel(obj, GameConsts.ObjectTypeToInfoName(obj.ObjectType), "game_hnt_build", "game_hnt_give");
        }

        private void InfoUpgrade(BaseMapObject obj)
        {
            // Tier-03 buildings use the upgrade label in place of the build label.
            InfoPanel(obj, GameConsts.ObjectTypeToInfoName(obj.ObjectType), "game_hnt_upgrade", "game_hnt_give");
        }

        private void InfoGiveResources(BaseMapObject obj)
        {
            // Coins, obstacles, beehives, resources and sleepyheads get the "need" label, and
            // everything else reaching here, such as working farms, gets "build".
            if (obj.IsCoin || obj.IsObstacle || obj.IsBeeHives || obj.IsResource || obj.IsSleepyhead)
                InfoPanel(obj, GameConsts.ObjectTypeToInfoName(obj.ObjectType), "game_hnt_need", "game_hnt_give");
            else
                InfoPanel(obj, GameConsts.ObjectTypeToInfoName(obj.ObjectType), "game_hnt_build", "game_hnt_give");
        }

        private void InfoNotGiveResources(BaseMapObject obj)
        {
            // The give label is always empty here. A waterlily with additionalInfo_1 == 1 picks
            // its title by level: level 14 and above gets obstacle13, and level 13 or below gets
            // obstacle06. IsObstacle is not in the "need" test here, so swamps and pits get the
            // build label.
            if (obj.IsWaterlily && obj.additionalInfo_1 == 1)
            {
                if (Player.I.RealLevel > 13)
                    InfoPanel(obj, "game_hnt_obstacle13", "game_hnt_build", "");
                else
                    InfoPanel(obj, "game_hnt_obstacle06", "game_hnt_build", "");
            }
            else if (obj.IsFern)
                InfoPanel(obj, "game_hnt_obstacle10", "game_hnt_build", "");
            else if (obj.IsObsBridge)
                InfoPanel(obj, GameConsts.ObjectTypeToInfoName(obj.ObjectType), "game_hnt_build", "");
            else if (obj.IsCoin || obj.IsBeeHives || obj.IsResource || obj.IsSleepyhead)
                InfoPanel(obj, GameConsts.ObjectTypeToInfoName(obj.ObjectType), "game_hnt_need", "");
            else
                InfoPanel(obj, GameConsts.ObjectTypeToInfoName(obj.ObjectType), "game_hnt_build", "");
        }

        private void InfoPanel(BaseMapObject obj, string titleLabel, string needlabel, string giveLabel)
        {
            // Any earlier panel is hidden first, so the new one replaces it and currShowedPanel
            // never refers to two panels.
            HideInfoPanel();
            SetPosition(obj);

            objAction = wqLocalSingletonBehaviour<GameLogicManager>.I.GetAvailableAction(obj, true);
            resNeed.Clear();
            resGive.Clear();

            // The cost is read for the action chosen above, before the obstacle branch below may
            // change objAction, so the need stays tied to the original action.
            resNeed.AddResources(wqLocalSingletonBehaviour<GameLogicManager>.I.GetResourcesAmountForAction(objAction, obj));

            if (obj.IsSheep)
            {
                ResourcesAmount resForSheep = new ResourcesAmount();
                // A sheep adds one sheepfold to whatever cost its action has.
                resForSheep.sheepfold = 1;
                resNeed.AddResources(resForSheep);
            }

            //Выдаваемые ресурсы
            if (obj.ObjectType == ObjectType.Obj_BuildingPlace)
            {
                // House, fireman house and wizard house targets show the reward for building, and
                // other targets show the reward for working the finished building.
                if ((obj as BuildingArea).objToBuild == ObjectType.Obj_House01 || (obj as BuildingArea).objToBuild == ObjectType.Obj_FiremanHouse01 || (obj as BuildingArea).objToBuild == ObjectType.Obj_WizardHouse01)
                {
                    resGive.AddResources(wqLocalSingletonBehaviour<ObjectsDataManager>.I.GetReward((obj as BuildingArea).objToBuild, ActionType.Act_Obj_Build));
                }
                else
                {
                    resGive.AddResources(wqLocalSingletonBehaviour<ObjectsDataManager>.I.GetReward((obj as BuildingArea).objToBuild, ActionType.Act_Obj_Work));
                }
            }
            else if (obj.ObjectType == ObjectType.Obj_House01 || obj.ObjectType == ObjectType.Obj_House02 || obj.ObjectType == ObjectType.Obj_FiremanHouse01 || obj.ObjectType == ObjectType.Obj_FiremanHouse02 || obj.ObjectType == ObjectType.Obj_WizardHouse01 || obj.ObjectType == ObjectType.Obj_WizardHouse02)
            {
                // ObjectType + 1 takes the next tier from the enum order. If the level has that
                // tier, its reward is shown next to the upgrade cost. If not, the need is cleared,
                // counter ends at 0, and only the title appears, so the reward added here is not
                // displayed. For example, House01 on a level without House02 shows a title-only
                // panel.
                if (wqLocalSingletonBehaviour<LevelDataManager>.I.IsBuildingPresent(obj.ObjectType + 1))
                {
                    resGive.AddResources(wqLocalSingletonBehaviour<ObjectsDataManager>.I.GetReward(obj.ObjectType + 1, ActionType.Act_Obj_Build));
                }
                else
                {
                    resNeed.Clear();
                    resGive.AddResources(wqLocalSingletonBehaviour<ObjectsDataManager>.I.GetReward(obj.ObjectType, ActionType.Act_Obj_Build));
                }
            }
            else if (obj.ObjectType == ObjectType.Obj_House03 || obj.ObjectType == ObjectType.Obj_FiremanHouse03 || obj.ObjectType == ObjectType.Obj_WizardHouse03)
            {
                // The top-tier houses clear the need, so they always get the title-only panel.
                resNeed.Clear();
                resGive.AddResources(wqLocalSingletonBehaviour<ObjectsDataManager>.I.GetReward(obj.ObjectType, ActionType.Act_Obj_Build));
            }
            else if (obj.ObjectType == ObjectType.Obj_devocote01 || obj.ObjectType == ObjectType.Obj_devocote02 || obj.ObjectType == ObjectType.Obj_Mill01 || obj.ObjectType == ObjectType.Obj_Mill02 || obj.ObjectType == ObjectType.Obj_Sawmill01 || obj.ObjectType == ObjectType.Obj_Sawmill02 || obj.ObjectType == ObjectType.Obj_Quarry01 || obj.ObjectType == ObjectType.Obj_Quarry02 || obj.ObjectType == ObjectType.Obj_Mine01 || obj.ObjectType == ObjectType.Obj_Mine02)
            {
                if (wqLocalSingletonBehaviour<LevelDataManager>.I.IsBuildingPresent(obj.ObjectType + 1))
                {
                    resGive.AddResources(wqLocalSingletonBehaviour<ObjectsDataManager>.I.GetReward(obj.ObjectType + 1, ActionType.Act_Obj_Work));
                }
                else
                {
                    resNeed.Clear();
                    resGive.AddResources(wqLocalSingletonBehaviour<ObjectsDataManager>.I.GetReward(obj.ObjectType, ActionType.Act_Obj_Work));
                }
            }
            else if (obj.ObjectType == ObjectType.Obj_Mill03 || obj.ObjectType == ObjectType.Obj_Sawmill03 || obj.ObjectType == ObjectType.Obj_Quarry03 || obj.ObjectType == ObjectType.Obj_Mine03)
            {
                // The top-tier production buildings clear the need as well, and show only a title.
                resNeed.Clear();
                resGive.AddResources(wqLocalSingletonBehaviour<ObjectsDataManager>.I.GetReward(obj.ObjectType, ActionType.Act_Obj_Work));
            }
            else if (obj.ObjectType == ObjectType.Obj_Farm01 || obj.ObjectType == ObjectType.Obj_Farm02 || obj.ObjectType == ObjectType.Obj_Farm03 || obj.ObjectType == ObjectType.Obj_Farm04)
            {
                resGive.AddResources(wqLocalSingletonBehaviour<ObjectsDataManager>.I.GetReward(obj.ObjectType, ActionType.Act_Obj_Work));
            }
            else if ((obj as Obstacle) != null && (obj as Obstacle).creator != ObjectType.Obj_None)
            {
                // An obstacle made by the altar takes its altar reward by its own type. One made
                // by any other creator takes the creator's production reward and sets objAction to
                // Act_Res_Product.
                if ((obj as Obstacle).creator == ObjectType.Obj_Altar)
                {
                    resGive.AddResources(wqLocalSingletonBehaviour<ObjectsDataManager>.I.GetAltarReward(obj.ObjectType));
                }
                else
                {
                    objAction = ActionType.Act_Res_Product;
                    resGive.AddResources(wqLocalSingletonBehaviour<ObjectsDataManager>.I.GetReward((obj as Obstacle).creator, ActionType.Act_Res_Product));
                }
            }
            else
            {
                // Any other object gets the reward for the chosen action from GameLogicManager.
                resGive.AddResources(wqLocalSingletonBehaviour<GameLogicManager>.I.GetReward(objAction, obj));
            }

            counter = 0;
            // Counts the needed resource kinds. For example, a need of 5 food and 3 wood with
            // everything else 0 gives counter 2, and panels[2] is used.
            for (i = 0; i < (int)ResourceType.Res_MaxIndex; i++)
            {
                if (resNeed[i] > 0)
                    counter++;
            }

            // The panel is recorded before Show so HideInfoPanel can close it later.
            currShowedPanel = panels[counter];

            if (counter == 0)
            {
                panels[counter].Show(titleLabel);
            }
            else
            {
                // The multiplier is passed only when it is above 1, and otherwise the overload
                // without it is used.
                if (obj.RewardMultiplier > 1)
                    panels[counter].Show(titleLabel, needlabel, giveLabel, resNeed, resGive, obj.RewardMultiplier);
                else
                    panels[counter].Show(titleLabel, needlabel, giveLabel, resNeed, resGive);
            }
        }

        private void SetPosition(BaseMapObject obj)
        {
            Vector3 panelPos = obj.transform.position;

            // Screen.width / 3 is integer division. With Screen.width 1200 the limit is 400, so an
            // object at x = 500 puts the panel at x = 250, then 120 higher after the offset. An
            // object at x = -500 is moved to -250 in the same way.
            if (obj.transform.position.x > Screen.width / 3)
                panelPos.x -= 250f;

            if (obj.transform.position.x < -Screen.width / 3)
                panelPos.x += 250f;

            pos = panelPos;
            pos += panelOffset;
            pos.z = panelsContainer.transform.position.z;
            panelsContainer.transform.position = pos;
        }
    }
}
