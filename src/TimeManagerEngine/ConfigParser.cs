/*
 * Turns a tab-separated sheet into two parallel lists of per-action resource records, one for
 * costs and one for rewards. The text is split into rows on newlines and row 0 is skipped as a
 * header. Every row whose first cell is non-empty yields one cost record and one reward record
 * under the same name, with cells read by fixed column index through getInt.
 */
using JsonDotNet.Extras.CustomConverters;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using TimeManagerEngine;
using UnityEngine;

namespace TimeManagerEngine
{
    /// <summary>
    /// Both lists are filled from the same rows, so entry i of costs and entry i of gives describe
    /// the same action.
    /// </summary>
    public class ConfigData
    {
        public ODActionResourcesData costs;

        public ODActionResourcesData gives;
    }

    public class ConfigParser : MonoBehaviour
    {
        public static ConfigData GetConfigData(string input)
        {
            List<string> list = input.Split(new char[]
            {
        '\n'
            }).ToList<string>();
            ConfigData configData = new ConfigData();
            configData.costs = new ODActionResourcesData();
            configData.costs.actions_resources = new List<ODActionResources>();
            configData.gives = new ODActionResourcesData();
            configData.gives.actions_resources = new List<ODActionResources>();
            // Starts at 1 because row 0 is the header row.
            for (int i = 1; i < list.Count; i++)
            {
                List<string> list2 = list[i].Split(new char[]
                {
            '\t'
                }).ToList<string>();
                // Rows with an empty first cell are skipped, such as the empty piece left after a
                // trailing newline. Any other row must have at least 16 cells or the indexing
                // throws.
                if (!string.IsNullOrEmpty(list2[0]))
                {
                    ODActionResources oDActionResources = new ODActionResources();
                    oDActionResources.name = list2[0];
                    oDActionResources.humorist = ConfigParser.getInt(list2[1], 0);
                    oDActionResources.worker = ConfigParser.getInt(list2[2], 0);
                    oDActionResources.wizard = ConfigParser.getInt(list2[3], 0);
                    oDActionResources.fireman = ConfigParser.getInt(list2[4], 0);
                    oDActionResources.food = ConfigParser.getInt(list2[5], 0);
                    oDActionResources.wood = ConfigParser.getInt(list2[6], 0);
                    oDActionResources.stone = ConfigParser.getInt(list2[7], 0);
                    oDActionResources.gem = ConfigParser.getInt(list2[8], 0);
                    oDActionResources.time = ConfigParser.getInt(list2[9], 0);
                    // Cost records never carry coins; coins are read only from column 15, for the
                    // reward record.
                    oDActionResources.coins = 0;
                    configData.costs.actions_resources.Add(oDActionResources);
                    ODActionResources oDActionResources2 = new ODActionResources();
                    oDActionResources2.name = list2[0];
                    oDActionResources2.food = ConfigParser.getInt(list2[10], 0);
                    oDActionResources2.wood = ConfigParser.getInt(list2[11], 0);
                    oDActionResources2.stone = ConfigParser.getInt(list2[12], 0);
                    oDActionResources2.gem = ConfigParser.getInt(list2[13], 0);
                    oDActionResources2.coins = ConfigParser.getInt(list2[15], 0);
                    configData.gives.actions_resources.Add(oDActionResources2);
                }
            }
            return configData;
        }

        /// <summary>
        /// Null or empty text gives defaultVal, but text that fails to parse gives 0, because
        /// TryParse overwrites result on failure: "12" gives 12 and "abc" gives 0.
        /// </summary>
        private static int getInt(string str, int defaultVal = 0)
        {
            int result = defaultVal;
            if (!string.IsNullOrEmpty(str))
            {
                int.TryParse(str, out result);
            }
            return result;
        }
    }
}
