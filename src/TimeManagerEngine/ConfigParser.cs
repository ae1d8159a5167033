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
            List<string> rows = input.Split(new char[]
            {
        '\n'
            }).ToList<string>();
            ConfigData configData = new ConfigData();
            configData.costs = new ODActionResourcesData();
            configData.costs.actions_resources = new List<ODActionResources>();
            configData.gives = new ODActionResourcesData();
            configData.gives.actions_resources = new List<ODActionResources>();
            // Starts at 1 because row 0 is the header row.
            for (int i = 1; i < rows.Count; i++)
            {
                List<string> cells = rows[i].Split(new char[]
                {
            '\t'
                }).ToList<string>();
                // Rows with an empty first cell are skipped, such as the empty piece left after a
                // trailing newline. Any other row must have at least 16 cells or the indexing
                // throws.
                if (!string.IsNullOrEmpty(cells[0]))
                {
                    ODActionResources cost = new ODActionResources();
                    cost.name = cells[0];
                    cost.humorist = ConfigParser.getInt(cells[1], 0);
                    cost.worker = ConfigParser.getInt(cells[2], 0);
                    cost.wizard = ConfigParser.getInt(cells[3], 0);
                    cost.fireman = ConfigParser.getInt(cells[4], 0);
                    cost.food = ConfigParser.getInt(cells[5], 0);
                    cost.wood = ConfigParser.getInt(cells[6], 0);
                    cost.stone = ConfigParser.getInt(cells[7], 0);
                    cost.gem = ConfigParser.getInt(cells[8], 0);
                    cost.time = ConfigParser.getInt(cells[9], 0);
                    // Cost records never carry coins; coins are read only from column 15, for the
                    // reward record.
                    cost.coins = 0;
                    configData.costs.actions_resources.Add(cost);
                    ODActionResources reward = new ODActionResources();
                    reward.name = cells[0];
                    reward.food = ConfigParser.getInt(cells[10], 0);
                    reward.wood = ConfigParser.getInt(cells[11], 0);
                    reward.stone = ConfigParser.getInt(cells[12], 0);
                    reward.gem = ConfigParser.getInt(cells[13], 0);
                    reward.coins = ConfigParser.getInt(cells[15], 0);
                    configData.gives.actions_resources.Add(reward);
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
