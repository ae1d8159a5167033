/*
 * Holds one integer count per ResourceType slot, covering goods, coins, sheepfold and four worker
 * kinds. It offers per-slot indexers, named accessors, whole-set add and subtract, and sufficiency
 * checks. Every method works on the same fixed-size array. The reset helpers return this so calls
 * can be chained.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace TimeManagerEngine
{
    public class ResourcesAmount
    {
        /// <summary>
        /// Field shared as the loop counter by every loop in the class, so its value between calls
        /// carries no meaning.
        /// </summary>
        int i;
        /// <summary>
        /// One slot for each ResourceType index below Res_MaxIndex; all slots start at zero through
        /// the constructor's Clear.
        /// </summary>
        int[] resources = new int[(int)ResourceType.Res_MaxIndex];

        public ResourcesAmount() {
            Clear();
        }

        /// <summary>
        /// Copies each slot through the source's int indexer, so the new instance does not share
        /// the source's array.
        /// </summary>
        public ResourcesAmount(ResourcesAmount clone) : this() {
            for(i = 0 ; i < (int)ResourceType.Res_MaxIndex ; i++)
                resources[i] = clone[i];
        }

        public void Clear() {
            for(i = 0 ; i < (int)ResourceType.Res_MaxIndex ; i++)
                resources[i] = 0;
        }

        /// <summary>
        /// Only food, gem, stone and wood count here; nonzero coins or sheepfold alone still give
        /// false.
        /// </summary>
        public bool haveResources {
            get {
                return food != 0 || gem != 0 || stone != 0 || wood != 0;
            }
        }

        public bool haveWorkers {
            get {
                return worker != 0 || wizard != 0 || fireman != 0 || humorist !=0;
            }
        }

        /// <summary>
        /// Fails at the first slot whose count is below the requested one. With ignoreWorkers,
        /// shortfalls in the four worker slots are tolerated. For example, holding one worker
        /// against a request for two returns true when ignoreWorkers is set and false otherwise.
        /// </summary>
        public bool IsEnoughResources(ResourcesAmount resourcesToDecrease, bool ignoreWorkers = false) {
            for(i = 0 ; i < (int)ResourceType.Res_MaxIndex ; i++)
            {
                if(resources[i] < resourcesToDecrease[i])
                {
                    if(!ignoreWorkers || i != (int)ResourceType.Res_Worker && i != (int)ResourceType.Res_Wizard && i != (int)ResourceType.Res_Fireman && i != (int)ResourceType.Res_Humorist)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Compares only the four worker slots; every other resource is ignored.
        /// </summary>
        public bool IsEnoughWorkers(ResourcesAmount target) {
            return worker >= target.worker
            && fireman >= target.fireman
            && wizard >= target.wizard
            && humorist >= target.humorist;
        }

        public void AddResources(ResourcesAmount resourcesToAdd) {
            for(i = 0 ; i < (int)ResourceType.Res_MaxIndex ; i++)
                resources[i] += resourcesToAdd[i];
        }

        /// <summary>
        /// The check always includes workers. With forced set, the subtraction happens anyway, so
        /// slots can go negative: food 3 minus 5 gives -2, and the method still returns true.
        /// </summary>
        public bool DecreaseResources(ResourcesAmount resourcesToDecrease, bool forced = false) {
            if(IsEnoughResources(resourcesToDecrease) || forced) {
                for(i = 0 ; i < (int)ResourceType.Res_MaxIndex ; i++)
                    resources[i] -= resourcesToDecrease[i];
                return true;
            }
            return false;
        }

        public ResourcesAmount ResetWorkers() {
            worker = 0;
            wizard = 0;
            fireman = 0;
            humorist = 0;
            return this;
        }

        /// <summary>
        /// Zeroes every slot whose index is at most Res_Gem's, plus sheepfold and coins. All other
        /// slots keep their values.
        /// </summary>
        public ResourcesAmount ResetAllButWorkers() {
            for(i = 0 ; i < (int)ResourceType.Res_MaxIndex ; i++)
                if(i <= (int)ResourceType.Res_Gem 
                        || i == (int)ResourceType.Res_Sheepfold
                        || i == (int)ResourceType.Res_Coins)
                    resources[i] = 0;
            return this;
        }

        /// <summary>
        /// Builds a new list on each read, in the fixed order worker, fireman, wizard, humorist.
        /// Any nonzero count qualifies, including negative ones.
        /// </summary>
        public List<ResourceType> WorkersTypes {
            get {
                List<ResourceType> result = new List<ResourceType>();

                if(worker != 0)
                    result.Add(ResourceType.Res_Worker);
                if(fireman != 0)
                    result.Add(ResourceType.Res_Fireman);
                if(wizard != 0)
                    result.Add(ResourceType.Res_Wizard);
                if(humorist != 0)
                    result.Add(ResourceType.Res_Humorist);

                return result;
            }
        }

        /// <summary>
        /// No range check is made; an index outside 0..Res_MaxIndex-1 throws
        /// IndexOutOfRangeException from the array.
        /// </summary>
        public int this[int type] {
            get {
                return resources[type];
            }
            set
            {
                resources[type] = value;
            }
        }

        public int this[ResourceType type] {
            get
            {
                return resources[(int)type];
            }
            set
            {
                resources[(int)type] = value;
            }
        }

        #region Accessors
        /// <summary>
        /// Each named property reads and writes the same array slot as the indexer for its
        /// ResourceType.
        /// </summary>
        public int food { get { return resources[(int)ResourceType.Res_Food]; } set { resources[(int)ResourceType.Res_Food] = value; } }
        public int wood { get { return resources[(int)ResourceType.Res_Wood]; } set { resources[(int)ResourceType.Res_Wood] = value; } }
        public int stone { get { return resources[(int)ResourceType.Res_Stone]; } set { resources[(int)ResourceType.Res_Stone] = value; } }
        public int gem { get { return resources[(int)ResourceType.Res_Gem]; } set { resources[(int)ResourceType.Res_Gem] = value; } }
        public int coins { get { return resources[(int)ResourceType.Res_Coins]; } set { resources[(int)ResourceType.Res_Coins] = value; } }
        public int sheepfold { get { return resources[(int)ResourceType.Res_Sheepfold]; } set { resources[(int)ResourceType.Res_Sheepfold] = value; } }
        public int worker { get { return resources[(int)ResourceType.Res_Worker]; } set { resources[(int)ResourceType.Res_Worker] = value; } }
        public int fireman { get { return resources[(int)ResourceType.Res_Fireman]; } set { resources[(int)ResourceType.Res_Fireman] = value; } }
        public int wizard { get { return resources[(int)ResourceType.Res_Wizard]; } set { resources[(int)ResourceType.Res_Wizard] = value; } }
        public int humorist { get { return resources[(int)ResourceType.Res_Humorist]; } set { resources[(int)ResourceType.Res_Humorist] = value; } }
        #endregion
    }
}
