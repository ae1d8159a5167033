/*
 * A building shown with the TowerCE sprite. Restore enables the signal object, sets isRestore and
 * tells TaskManager about a lighthouse upgrade once the player's level reaches
 * GameLogicManager.EXTRA_LEVEL_INDEX.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    public class Tower : BaseBuilding
    {
        [HideInInspector]
        public bool isRestore;
        [SerializeField]
        private GameObject signal;

        public override void Init(ObjectType objType)
        {
            base.Init(objType);
            spriteObject.SetSprite(objectsAtlas, "TowerCE");
            spriteObject.ForceCreateCollider();
        }

        public void Restore()
        {
            signal.SetActive(true);
            isRestore = true;

            if (Player.Instance.RealLevel >= GameLogicManager.EXTRA_LEVEL_INDEX)
                TaskManager.Instance.OnLightHouseGrade();
        }
    }
}
