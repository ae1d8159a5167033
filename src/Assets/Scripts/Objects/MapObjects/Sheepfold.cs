/*
 * Each fold registers with ObjectsManager on Awake so sheep can find it, and it collects the sheep
 * sent to it. Only a fold of type Obj_Sheepfold02 counts as restored.
 */
namespace Assets.Scripts.Objects.MapObjects {
    using System.Collections.Generic;

    using TimeManagerEngine;

    public class Sheepfold : BaseBuilding {

        public List<Sheep> sheps = new List<Sheep>();

        private void Awake() {
            wqLocalSingletonBehaviour<ObjectsManager>.I.sheepFolds.Add(this);
        }

        public void AddSheep(Sheep sheep) {
            sheps.Add(sheep);
        }

        public bool isRestored {
            get {
                return this.ObjectType == ObjectType.Obj_Sheepfold02;
            }
        }
    }
}
