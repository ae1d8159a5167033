/*
 * Holds a level's starting resources, building counts and boost ids as read from the level JSON.
 * LevelDataManager gives the five resources to the player and the boosts to BoostsManager. It
 * reads each building count as the highest unlocked tier of that building.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace TimeManagerEngine
{
    public class LDStartCondition
    {
        public int food { get; set; }
        public int wood { get; set; }
        public int stone { get; set; }
        public int gem { get; set; }
        public int coins { get; set; }
        public int house01 { get; set; }
        public int devocote01 { get; set; }
        public int mill01 { get; set; }
        public int sawmill01 { get; set; }
        public int quarry01 { get; set; }
        public int mine01 { get; set; }
        public int barracks01 { get; set; }
        public int magichouse01 { get; set; }
        public int humoristhouse01 { get; set; }
        public List<int> availableBoosts  { get; set; }

        /// <summary>
        /// Calling Clear here means fields the JSON omits stay zero and the boost list is never
        /// null.
        /// </summary>
        public LDStartCondition()
        {
            Clear();
        }

        /// <summary>
        /// Обнуляет параметры стартового состояния
        /// </summary>
        public void Clear()
        {
            food = 0;
            wood = 0;
            stone = 0;
            gem = 0;
            coins = 0;
            house01 = 0;
            mill01 = 0;
            sawmill01 = 0;
            quarry01 = 0;
            mine01 = 0;
            barracks01 = 0;
            magichouse01 = 0;
            humoristhouse01 = 0;
            devocote01 = 0;
            // A new list is assigned rather than the old one emptied, so a list handed out earlier
            // keeps its items.
            availableBoosts = new List<int>();
        }
    }
}
