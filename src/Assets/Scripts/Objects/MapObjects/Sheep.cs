/*
 * Sends a sheep to the nearest restored sheepfold. ShortestPath asks for a path to every restored
 * fold and keeps the shortest, and CanRunToSheepfold rejects a path whose length marks no way.
 * RunToSheepfold registers the sheep with that fold and removes it from ObjectsManager's list at
 * once; DeInit runs only on arrival.
 */
namespace Assets.Scripts.Objects.MapObjects {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using TimeManagerEngine;
    using UnityEngine;

    public class Sheep : BaseMoveableObject {
        public class SheepFoldPathInfo {
            public PathInfo pathInfo;
            public Sheepfold sheepFold;
        }

        /// <summary>
        /// Listeners are raised once, from DeInit, which then swaps in an empty delegate so later
        /// calls raise nothing.
        /// </summary>
        public event Action ToSheepfoldCome = () => { };

        public bool Destroyed;

        public override void Init(ObjectType objType) {
            base.Init(objType);
            this.PlayAnimation(ActionType.Act_None, "idle");
        }

        public override bool DeInit(bool destroy = false, float destroyDelay = 0f) {
            this.ToSheepfoldCome();
            this.ToSheepfoldCome = () => { };
            return base.DeInit();
        }

        public bool CanRunToSheepfold() {
            var shortest = ShortestPath();
            // A length within 0.1 of PNT_NO_WAY counts as unreachable. No restored fold gives
            // null, and so false.
            return shortest != null && Math.Abs(shortest.pathInfo.length - PathPointToFind.PNT_NO_WAY) > 0.1f;
        }

        public SheepFoldPathInfo ShortestPath() {
            var folds = wqLocalSingletonBehaviour<ObjectsManager>.I.sheepFolds.Where(p => p.isRestored);
            var paths = new List<SheepFoldPathInfo>();
            foreach (var fold in folds) {
                paths.Add(new SheepFoldPathInfo {sheepFold = fold, pathInfo = this.GetPathToPoint(fold.ObjectPathPoint)});
            }
            // Sorted by path length ascending. With no restored fold the result is null, so
            // RunToSheepfold needs CanRunToSheepfold or a known restored fold first.
            return paths.OrderBy(p => p.pathInfo.length).FirstOrDefault();
        }

        public void RunToSheepfold() {
            this.PlayAnimation(ActionType.Act_None, "run");

            var shortestPath = ShortestPath();
            shortestPath.sheepFold.AddSheep(this);
            wqLocalSingletonBehaviour<GameLogicManager>.I.BeforeObjectDestroyed(this);
            wqLocalSingletonBehaviour<ObjectsManager>.I.objectsList.Remove(this);
            this.StartCoroutine(this.RunToObject(() => {
                this.PlayAnimation(ActionType.Act_None, "idle");
                Destroyed = true;
                this.DeInit(false, 0f);
            }, shortestPath.pathInfo, shortestPath.sheepFold
            ));
        }
    }
}
