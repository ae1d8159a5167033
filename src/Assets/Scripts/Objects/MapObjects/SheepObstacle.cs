/*
 * Turns a placed sheep obstacle into a running Sheep. When a restored sheepfold exists, it clones
 * the sheep prefab with the same parent, scale and local position and hands the clone this
 * obstacle's path point. It starts the clone running, takes this obstacle off every path point,
 * and deinitialises it with destroy set.
 */
namespace Assets.Scripts.Objects.MapObjects {
    using TimeManagerEngine;

    using UnityEngine;

    public class SheepObstacle : BaseMapObject {
        [SerializeField] public Sheep sheep;
        [SerializeField] private GameObject infoPanel;
        [SerializeField] private Vector3 rotation;

        private void Start() {
            this.transform.rotation = Quaternion.Euler(this.rotation);
        }

        public Sheep RunToSheepfold() {
            if (wqLocalSingletonBehaviour<ObjectsManager>.I.sheepFolds.Find(p => p.isRestored)) {
                var sheepCopy = Instantiate(this.sheep);
                sheepCopy.transform.parent = this.transform.parent;
                sheepCopy.transform.localScale = this.transform.localScale;
                sheepCopy.transform.localPosition = this.transform.localPosition;
                var s = sheepCopy.GetComponent<Sheep>();
                s.ObjectPathPoint = this.ObjectPathPoint;
                s.RunToSheepfold();

                foreach (var point in wqLocalSingletonBehaviour<PathGraph>.I.pathPoints) {
                    point.PointObjects.Remove(this);
                }
                this.DeInit(true);

                return s;
            }
            // Null means no restored fold exists, so the obstacle stays in place.
            return null;
        }
    }
}
