/*
 * Root of the action-resources JSON: the list found under actions_resources.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace TimeManagerEngine
{
    public class ODActionResourcesData
    {
        public List<ODActionResources> actions_resources { get; set; }
    }
}
