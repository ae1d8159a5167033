/*
 * Reads a level's JSON text and hands its parts to the game's managers. Start builds the file path
 * from Player.CurrentLevel and reads it through WWW on Android and iOS or File.ReadAllText
 * elsewhere. LoadLevel then clears every manager, deserializes the text into an LDLevel, gives
 * each manager its section and finally calls GameLogicManager.OnLevelStart. The start condition
 * stays in levelData, where IsBuildingPresent reads building counts as tier limits.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using Newtonsoft.Json;
using System.Linq;

namespace TimeManagerEngine
{
    public class LevelDataManager : wqLocalSingletonBehaviour<LevelDataManager>
    {
        /// <summary>
        /// Replaced on every LoadLevel; before the first load it holds zero counts, so
        /// IsBuildingPresent answers true only for the always-available types.
        /// </summary>
        private LDLevel levelData = new LDLevel();
        /// <summary>
        /// Levels at which NextLevel leaves CurrentLevel unchanged.
        /// </summary>
        private readonly int[] hiddenLevels = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };


        #region Monobehaviour callbacks
        private IEnumerator Start()
        {
            // Game time scale is set to 0 before the level file is read.
            AppTimer.I.gameTimeScale = 0;

            string filePath = "";
            string dataAsJson = "";

            // D2 pads to two digits: level 7 reads Levels/level_07.txt, level 12 reads
            // level_12.txt and level 123 reads level_123.txt.
            filePath = Path.Combine(Application.streamingAssetsPath, "Levels/level_" + Player.I.CurrentLevel.ToString("D2") + ".txt");

            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // Android and iOS use WWW to read file
                if (!filePath.Contains("://"))
                    filePath = "file://" + filePath;
                WWW www = new WWW(filePath);
                // Yielding the WWW object waits for the read to finish before text is taken.
                yield return www;
                dataAsJson = www.text;
            }
            else
            {
                dataAsJson = File.ReadAllText(filePath);
            }

            ClearLevel();
            levelData.Clear();
            LoadLevel(dataAsJson);
        }
        #endregion

        #region Public methods
        public void PrevLevel()
        {
            Player.I.CurrentLevel--;
            RestartLevel();
        }

        public void NextLevel()
        {
            // Membership test over hiddenLevels: at level 4 CurrentLevel stays 4, at level 11 it
            // becomes 12, and RestartLevel is called in both cases.
            bool levelInList = false;
            for (int i = 0; i < hiddenLevels.Length; i++)
            {
                if (Player.I.CurrentLevel == hiddenLevels[i])
                {
                    levelInList = true;
                }

            }
            if (levelInList == false)
            {
                Player.I.CurrentLevel++;
            }

            RestartLevel();
        }

        public void RestartLevel()
        {
            // Clears only ScheduleHelper's task list; the file to load is chosen from CurrentLevel
            // when Start runs.
            ScheduleHelper.I.ClearTaskList();
        }


        public void LoadLevel(string json)
        {

            // Managers and player resources are emptied first, so nothing from the previous level
            // mixes with the new one.
            ClearLevel();
            levelData.Clear();

            // Newtonsoft builds the LDLevel through its parameterless constructor, so any section
            // missing from the JSON stays an empty list or a zeroed condition rather than null.
            levelData = JsonConvert.DeserializeObject<LDLevel>(json);

            // Runs after ClearLevel has emptied Player.ResourcesHave, so start amounts are not
            // added on top of the previous level's stock.
            InitStartParameters();
            TaskManager.I.LoadData(levelData.start_condition, levelData.end_condition, levelData.level_tasks);

            HexGrid.I.LoadData(levelData.grid_cells);
            EnvironmentManager.I.LoadData(levelData.env_objects);
            PathGraph.I.LoadData(levelData.path_points, levelData.path_joints);
            ObjectsManager.I.LoadData(levelData.objects);
            EnemyManager.I.LoadData(levelData.enemies);
            BoostsManager.I.LoadData(levelData.start_condition.availableBoosts);

            // Called last, once every manager holds its level data.
            GameLogicManager.I.OnLevelStart();
        }

        private void ClearLevel()
        {
            Player.I.ResourcesHave.Clear();
            TaskManager.I.ClearAll();
            HexGrid.I.RemoveGrid();
            EnvironmentManager.I.ClearAll();
            PathGraph.I.ClearAll();
            ObjectsManager.I.ClearAll();
            EnemyManager.I.ClearAll();
        }

        private void InitStartParameters()
        {

            // Only the five resource amounts go to the player; building counts stay in levelData
            // for IsBuildingPresent.
            ResourcesAmount res = new ResourcesAmount();
            res.food = levelData.start_condition.food;
            res.wood = levelData.start_condition.wood;
            res.stone = levelData.start_condition.stone;
            res.gem = levelData.start_condition.gem;
            res.coins = levelData.start_condition.coins;
            Player.I.AddResources(res, null);
        }
        /// <summary>
        /// Each count is the highest unlocked tier: with mill01 = 2, Mill01 and Mill02 return true
        /// and Mill03 false. FiremanHouse types read barracks01 and WizardHouse types read
        /// magichouse01. Sheepfolds, the portal and devocote02/03 always return true, devocote01
        /// needs a count of at least 1, and unlisted types return false.
        /// </summary>
        public bool IsBuildingPresent(ObjectType objType)
        {
            switch (objType)
            {
                case ObjectType.Obj_Sheepfold01:
                case ObjectType.Obj_Sheepfold02:
                    return true; //  Овечки всегда доступны
                case ObjectType.Obj_Portal01:
                    return true;

                // Базовые объекты 
                case ObjectType.Obj_House01:
                    return levelData.start_condition.house01 >= 1;
                case ObjectType.Obj_House02:
                    return levelData.start_condition.house01 >= 2;
                case ObjectType.Obj_House03:
                    return levelData.start_condition.house01 >= 3;

                //  Любимчики
                case ObjectType.Obj_devocote01:
                    return levelData.start_condition.devocote01 >= 1;
                case ObjectType.Obj_devocote02:
                    return true;
                case ObjectType.Obj_devocote03:
                    return true;

                //  Продукты питания
                case ObjectType.Obj_Mill01:
                    return levelData.start_condition.mill01 >= 1;
                case ObjectType.Obj_Mill02:
                    return levelData.start_condition.mill01 >= 2;
                case ObjectType.Obj_Mill03:
                    return levelData.start_condition.mill01 >= 3;

                //  Древесиана
                case ObjectType.Obj_Sawmill01:
                    return levelData.start_condition.sawmill01 >= 1;
                case ObjectType.Obj_Sawmill02:
                    return levelData.start_condition.sawmill01 >= 2;
                case ObjectType.Obj_Sawmill03:
                    return levelData.start_condition.sawmill01 >= 3;

                //  Камнеяс
                case ObjectType.Obj_Quarry01:
                    return levelData.start_condition.quarry01 >= 1;
                case ObjectType.Obj_Quarry02:
                    return levelData.start_condition.quarry01 >= 2;
                case ObjectType.Obj_Quarry03:
                    return levelData.start_condition.quarry01 >= 3;

                //  Рубилиты
                case ObjectType.Obj_Mine01:
                    return levelData.start_condition.mine01 >= 1;
                case ObjectType.Obj_Mine02:
                    return levelData.start_condition.mine01 >= 2;
                case ObjectType.Obj_Mine03:
                    return levelData.start_condition.mine01 >= 3;

                //  Монастырь
                case ObjectType.Obj_FiremanHouse01:
                    return levelData.start_condition.barracks01 >= 1;
                case ObjectType.Obj_FiremanHouse02:
                    return levelData.start_condition.barracks01 >= 2;
                case ObjectType.Obj_FiremanHouse03:
                    return levelData.start_condition.barracks01 >= 3;

                //  Мана
                case ObjectType.Obj_WizardHouse01:
                    return levelData.start_condition.magichouse01 >= 1;
                case ObjectType.Obj_WizardHouse02:
                    return levelData.start_condition.magichouse01 >= 2;
                case ObjectType.Obj_WizardHouse03:
                    return levelData.start_condition.magichouse01 >= 3;

                //  Комедия
                case ObjectType.Obj_HumoristHouse01:
                    return levelData.start_condition.humoristhouse01 >= 1;
                case ObjectType.Obj_HumoristHouse02:
                    return levelData.start_condition.humoristhouse01 >= 2;
                case ObjectType.Obj_HumoristHouse03:
                    return levelData.start_condition.humoristhouse01 >= 3;
                default:
                    return false;
            }
        }




        #endregion
    }
}
