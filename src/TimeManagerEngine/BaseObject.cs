/*
 * Base component for each placed map object. It holds the object's type, its sprite and atlas, two
 * type-specific info ints, a reward multiplier and its membership in a path point. Init records
 * the type, swaps the atlas to the current world's collection, picks a starting sprite from the
 * static GetSpriteName table, and adds a child transform that serves as the default work point.
 * DeInit is the teardown path: some obstacles only change sprite and collider instead of being
 * destroyed, multi-stage obstacles need two calls, and other objects are destroyed after a
 * scheduled delay. The Is* properties classify the object by delegating to GameConsts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TimeManagerEngine
{
    public class BaseObject : MonoBehaviour
    {
        [Header("BaseObject Fields")]
        public List<WorldSprite> WorldSprites = new List<WorldSprite>();
        public tk2dSpriteCollectionData objectsAtlas;
        public tk2dBaseSprite spriteObject;
        public tk2dUIItem uiItem;
        protected int objectID;
        [SerializeField]
        protected ObjectType objectType;
        /// <summary>
        /// The setter maps zero and negative values to 1, and the backing field starts at 1, so the
        /// multiplier is at least 1. Setting -3 stores 1.
        /// </summary>
        public int RewardMultiplier
        {
            get { return m_RewardMultiplier; }
            set
            {
                if (value <= 0)
                    value = 1;

                m_RewardMultiplier = value;
            }
        }
        /// <summary>
        /// Their meaning depends on the type. In GetSpriteName, additionalInfo_1 picks a bridge
        /// side, a portal state, a water column state or a dead tree variant, and additionalInfo_2
        /// picks a portal colour.
        /// </summary>
        [HideInInspector]
        public int additionalInfo_1, additionalInfo_2;

        public Vector3 spawnPoint;
        protected PathPoint objectPathPoint;
        [NonSerialized]
        public ActionType currentAction_passive;
        /// <summary>
        /// Created in Init as a child transform at the object's local origin. It is what
        /// GetClosestFreeWorkPoint returns by default.
        /// </summary>
        public WorkPoint fakeWorkPoint;
        /// <summary>
        /// Offset from the parent's position, captured in Init. It stays the zero vector when there
        /// is no parent, and DeInit uses it as the coin effect position.
        /// </summary>
        private Vector3 objectPosition;

        private int m_RewardMultiplier = 1;

        #region GETTERS SETTERS

        public int ObjectID
        {
            get { return objectID; }
            set { objectID = value; }
        }

        public ObjectType ObjectType
        {
            get { return objectType; }
            set { objectType = value; }
        }

        /// <summary>
        /// The setter keeps PointObjects in sync. On a real change it leaves the old point, stores
        /// the new one and calls OnPathPointChanged. It then adds itself to the new point if
        /// missing, even when the value is unchanged. Assigning null only removes the object.
        /// </summary>
        public PathPoint ObjectPathPoint {
            get {
                return objectPathPoint;
            }
            set {
                if (objectPathPoint != value) {
					if (objectPathPoint != null)
						objectPathPoint.PointObjects.Remove(this);
					objectPathPoint = value;
					OnPathPointChanged();
				}
                if (objectPathPoint != null && !ObjectPathPoint.PointObjects.Contains(this))
                    objectPathPoint.PointObjects.Add(this);
            }
        }

		/// <summary>
		/// Hook that runs after objectPathPoint has changed and the object has left the old point.
		/// </summary>
		protected virtual void OnPathPointChanged() {

		}

		#endregion

		/// <summary>
		/// Looks up the WorldSprite entry for WorldUtils.ActualWorld. When that entry's collection
		/// differs from the sprite's, it moves the sprite to it, keeps the same sprite name by
		/// looking up its id in the new collection, and rebuilds. With no matching entry, the
		/// current atlas stays.
		/// </summary>
		protected virtual void ReInitAtlasForCurrentWorld()
        {
            var worldSprite = WorldSprites.Find(p => p.worldId == WorldUtils.ActualWorld);

            if (spriteObject == null)
                return;

            var previousSprName = spriteObject.CurrentSprite.name;
            if (worldSprite != null)
            {
                objectsAtlas = worldSprite.collection;
                if (spriteObject.Collection != objectsAtlas)
                {
                    spriteObject.Collection = objectsAtlas;
                    spriteObject.SetSprite(spriteObject.GetSpriteIdByName(previousSprName));
                    spriteObject.Build();
                }
            }
        }

        /// <summary>
        /// A null or empty name from GetSpriteName leaves the sprite unchanged. This happens for
        /// coins and for unlisted types.
        /// </summary>
        protected virtual void SetInitialSprite()
        {
            var sprName = GetSpriteName(objectType, additionalInfo_1, additionalInfo_2);
            if (!string.IsNullOrEmpty(sprName))
                spriteObject.SetSprite(objectsAtlas, sprName);
        }

        #region INIT & DEBUG

        /// <summary>
        /// objectType must be set first, because both the atlas swap and SetInitialSprite read it.
        /// The atlas is swapped before the sprite is set so SetSprite uses the current world's
        /// collection. Building places are hidden. When spriteObject is null, the renderer is left
        /// untouched.
        /// </summary>
        public virtual void Init(ObjectType objType) {
            objectType = objType;
            ReInitAtlasForCurrentWorld();

            if (objType == ObjectType.Obj_BuildingPlace) {
                GetComponent<Renderer>().enabled = false;
            } else if (spriteObject != null) {
                SetInitialSprite();
                GetComponent<Renderer>().enabled = true;
            }

			fakeWorkPoint = new WorkPoint();
			fakeWorkPoint.visualPoint = new GameObject("fakeWorkPoint").transform;
			fakeWorkPoint.visualPoint.parent = transform;
			fakeWorkPoint.visualPoint.localPosition = Vector3.zero;

			if (gameObject.transform.parent)
				objectPosition = gameObject.transform.position - gameObject.transform.parent.position;
		}

        /// <summary>
        /// return true if destroyed
        /// </summary>
        public virtual bool DeInit(bool destroy = false, float destroyDelay = 0f) {
			// Pit obstacles that are not yet ready to be destroyed hide their water effect.
			if (GameConsts.IsObst_Pit(objectType) && !((Obstacle)this).ReadyToDestroy) {
				((Obstacle)this).waterEffect.gameObject.SetActive(false);
			}

			// On a multi-stage obstacle, the first call only marks it ready and returns false,
			// with the object still on its path point. The next call goes through the full
			// teardown.
			if (GameConsts.IsObst_Multi_Stage(objectType) && !((Obstacle)this).ReadyToDestroy) {
				((Obstacle)this).ReadyToDestroy = true;
				return false;
			}

			// Leaves the path point unless it is a waterlily with additionalInfo_1 == 1. Such a
			// waterlily stays on its point while its kraken is removed below.
			if (!GameConsts.IsObst_Waterlily(objectType) || additionalInfo_1 != 1) {
				if (objectPathPoint != null)
					objectPathPoint.PointObjects.Remove(this);
			}

			if (GameConsts.IsSheep(objectType)) {
				if (objectPathPoint != null)
					objectPathPoint.PointObjects.Remove(this);
			}

			if (GameConsts.IsObst_Troll(objectType))
				wqLocalSingletonBehaviour<TaskManager>.Instance.OnTrollDestroy();

            if (GameConsts.IsCoins(objectType))
                ObjectsDataManager.I.effectSystem.PlayAtPosition("Coins_Effect", objectPosition);

            // Bridges, pits, swamps and waterlilies are not destroyed. They switch to their
            // passable sprite, drop the collider and return false. A bridge removes the "_broken"
            // suffix built by GetSpriteName, so "obst_bridge01_left_broken" becomes
            // "obst_bridge01_left". Pits append "_engulf" and swamps append "_bridge".
            if (GameConsts.IsObst_Bridge(objectType)) {
                spriteObject.SetSprite(objectsAtlas, spriteObject.CurrentSprite.name.Replace("_broken", ""));
				gameObject.GetComponent<Collider>().enabled = false;
			} else if (GameConsts.IsObst_Pit(objectType)) {
                spriteObject.SetSprite(objectsAtlas, spriteObject.CurrentSprite.name + "_engulf");
				gameObject.GetComponent<Collider>().enabled = false;
			} else if (GameConsts.IsObst_Swamp(objectType)) {
                spriteObject.SetSprite(objectsAtlas, spriteObject.CurrentSprite.name + "_bridge");
				gameObject.GetComponent<Collider>().enabled = false;
			} else if (GameConsts.IsObst_Waterlily(objectType)) {
				// The first teardown of a kraken waterlily resets additionalInfo_1 to 0, shows the
				// mesh and destroys the "kraken" child. A later call takes the else branch, which
				// also removes the object from its path point above. The int form of
				// Random.Range(1, 4) picks "plant1" to "plant3".
				if (additionalInfo_1 == 1) {
					additionalInfo_1 = 0;

					GetComponent<MeshRenderer>().enabled = true;
					Destroy(transform.Find("kraken").gameObject);
				} else {
					gameObject.GetComponent<tk2dSpriteAnimator>().Play("plant" + UnityEngine.Random.Range(1, 4));
					gameObject.GetComponent<Collider>().enabled = false;
				}
			} else if (destroy) {
				if (gameObject == null) return true;

				if (gameObject.GetComponent<Collider>() != null)
					gameObject.GetComponent<Collider>().enabled = false;

				Schedule.Action(DestroySelf, destroyDelay);
                return true;
			}
            return false;
        }

		/// <summary>
		/// Unregisters itself from Schedule before destroying the GameObject.
		/// </summary>
		void DestroySelf() {
			Schedule.RemoveAction(DestroySelf);
			Destroy(gameObject);
		}

        #endregion  

        #region Static methods

        /// <summary>
        /// The checks run in order, so resources are matched before anything else. Coins return
        /// null, and any type not listed returns "", both of which SetInitialSprite skips.
        /// </summary>
        protected static string GetSpriteName(ObjectType objType, int additionalInfo1, int additionalInfo2)
        {
            if (GameConsts.IsResource(objType))
            {
                if (GameConsts.IsCoins(objType))
                    return null;
                return objType.ToString().ToLower();
            }

            if (GameConsts.IsObst_Bridge(objType))
            {
                // Any bridge type other than 02, 03 or 04 uses the 01 name. For example,
                // Obst_Bridge03 with additionalInfo1 = 1 gives "obst_bridge03_right_broken".
                var str = "obst_bridge01";
                if (objType == ObjectType.Obst_Bridge02)
                    str = "obst_bridge02";
                else if (objType == ObjectType.Obst_Bridge03)
                    str = "obst_bridge03";
                else if (objType == ObjectType.Obst_Bridge04)
                    str = "obst_bridge04";

                if (additionalInfo1 == 0)
                    str += "_left";
                else
                    str += "_right";
                str += "_broken";
                return str;
            }

            if (GameConsts.IsObst_Waterlily(objType))
                return "water_leaf_1";

            if (GameConsts.IsObst_Pit(objType) ||
                GameConsts.IsObst_Stone(objType) ||
                GameConsts.IsObst_Swamp(objType) ||
                GameConsts.IsObst_Wood(objType))
                return objType.ToString().ToLower();

            if (GameConsts.IsPortal(objType))
            {
                // additionalInfo1 = 1 gives "_disabled" and any other value gives "_broken".
                // additionalInfo2 values 0–2 pick a colour. Other values leave color null, which
                // string concatenation treats as empty, giving "portal__broken".
                var stat = additionalInfo1 == 1 ? "_disabled" : "_broken";
                string color = null;
                switch (additionalInfo2)
                {
                    case 0: color = "blue"; break;
                    case 1: color = "green"; break;
                    case 2: color = "violet"; break;
                }
                return "portal_" + color + stat;
            }

            if (GameConsts.IsFarm(objType))
            {
                // The farm's offset from Obj_Farm01 is cast to FarmType, and the enum's name forms
                // the suffix. Obj_Farm01 maps to FarmType value 0.
                var farmType = (FarmType)(objType - ObjectType.Obj_Farm01);
                return "farm_" + farmType;
            }

            if (GameConsts.IsWaterColumn(objType) || GameConsts.IsWell(objType)) {
                var res = "water_column_1";
                // additionalInfo1 = 1 selects the destroyed variant for both water columns and
                // wells.
                if (additionalInfo1 == 1)
                    res += "_destroyed";
                return res;
            }

            if (GameConsts.IsDeadTree(objType)) {
                // The variant number is appended as-is, so additionalInfo1 = 2 gives a name ending
                // in "_2".
                return "garden_tress_burnen_" + additionalInfo1.ToString();
            }

			if (objType == ObjectType.Obj_BuildingPlace) {
				return "building_place01";
			}

			return "";
        }

        #endregion

        /// <summary>
        /// By default this ignores workerPosition and returns the object's own origin point. It is
        /// virtual, so subclasses can return real work points.
        /// </summary>
        public virtual WorkPoint GetClosestFreeWorkPoint(Vector3 workerPosition)
        {
            return fakeWorkPoint;
        }

		#region IS_OBJECT
		public bool IsBuildingPlace {
			get { return GameConsts.IsBuildingPlace(this.ObjectType); }
		}

		public bool IsHouse {
            get { return GameConsts.IsHouse(this.ObjectType); }
        }

        public bool IsFiremanHouse {
            get { return GameConsts.IsFiremanHouse(this.ObjectType); }
        }

		public bool IsWizardHouse {
            get { return GameConsts.IsWizardHouse(this.ObjectType); }
        }

		public bool IsHumoristHouse {
			get { return GameConsts.IsHumoristHouse(this.ObjectType); }
		}

		public bool IsDevocote {
            get { return GameConsts.IsDevocote(this.ObjectType); }
        }

        public bool IsMill {
            get { return GameConsts.IsMill(this.ObjectType); }
        }

		public bool IsSawmill {
			get { return GameConsts.IsSawmill(this.ObjectType); }
		}

		public bool IsQuarry {
			get { return GameConsts.IsQuarry(this.ObjectType); }
		}

        public bool IsMine {
            get { return GameConsts.IsMine(this.ObjectType); }
        }

        public bool IsFarm {
			get { return GameConsts.IsFarm(this.ObjectType); }
		}

        /// <summary>
        /// Sheep are the exception: they count as obstacles only while no sheepfold in
        /// ObjectsManager holds any sheep.
        /// </summary>
        public bool IsObstacle {
            get {
                if (this.ObjectType == ObjectType.Obj_Sheep) {
                    bool hasSheeps = wqLocalSingletonBehaviour<ObjectsManager>.I.sheepFolds.Any(p => p.sheps.Any());
                    return !hasSheeps;
                }

                return GameConsts.IsObstacle(this.ObjectType);
            }
        }

		/// <summary>
		/// True for mills, mines, quarries and sawmills. BaseBuilding uses it to give them a level
		/// cap of 3.
		/// </summary>
		public bool IsProductionBuilding {
			get { return IsMill || IsMine || IsQuarry || IsSawmill; }
		}

		public bool IsObsBridge {
			get { return GameConsts.IsObst_Bridge(this.ObjectType); }
		}

		public bool IsResource {
            get { return GameConsts.IsResource(this.ObjectType); }
        }

        public bool IsCoin {
            get { return GameConsts.IsCoins(this.ObjectType); }
        }

        public bool IsDeadTree {
            get { return GameConsts.IsDeadTree(this.ObjectType); }
        }

        public bool IsGardenTree {
            get { return GameConsts.IsGardenTree(this.ObjectType); }
        }

        public bool IsGrandmaHouse {
            get { return GameConsts.IsGrandmaHouse(this.ObjectType); }
        }

        public bool IsFlowerMulti {
            get { return GameConsts.IsFlowerMulti(this.ObjectType); }
        }

        public bool IsMushroom {
            get { return GameConsts.IsMushroom(this.ObjectType); }
        }

        public bool IsFinalBuilding {
            get { return GameConsts.IsFinalHouse(this.ObjectType); }
        }

		public bool IsFinalStatue {
			get { return GameConsts.IsFinalStatue(objectType); }
		}

		public bool IsShop {
			get { return GameConsts.IsShop(objectType); }
		}

        public bool IsSnow {
            get { return GameConsts.IsSnow(objectType); }
        }

		public bool IsBigPortal {
			get { return GameConsts.IsBigPortal(this.ObjectType); }
		}

		public bool IsSwan {
			get { return GameConsts.IsSwan(this.ObjectType); }
		}

		public bool IsStoneheadge {
			get { return GameConsts.IsStoneheadge(this.ObjectType); }
		}

		public bool IsMagicTree {
			get { return GameConsts.IsMagicTree(this.ObjectType); }
		}

		public bool IsObst_Bees {
			get { return GameConsts.IsObst_Bees(this.ObjectType); }
		}

		public bool IsBeeHives {
			get { return GameConsts.IsBeeHives(this.ObjectType); }
		}

		public bool IsFishNet {
			get { return GameConsts.IsFishNet(this.ObjectType); }
		}

		public bool IsFlowerBed {
			get { return GameConsts.IsFlowerBed(this.ObjectType); }
		}

		public bool IsFlowerDryBed {
			get { return GameConsts.IsFlowerDryBed(this.ObjectType); }
		}

		public bool IsTower {
			get { return GameConsts.IsTower(this.ObjectType); }
		}

		public bool IsCastle {
			get { return GameConsts.IsCastle(this.ObjectType); }
		}

		public bool IsStatue {
			get { return GameConsts.IsStatue(this.ObjectType); }
		}

		public bool IsWharf {
			get { return GameConsts.IsWharf(this.ObjectType); }
		}

		public bool IsWaterlily {
			get { return GameConsts.IsWaterlily(this.ObjectType); }
		}

		/// <summary>
		/// Only Obj_Well qualifies, and the object is then cast to WaterColumn. It is true while
		/// the well is neither destroyed nor activated.
		/// </summary>
		public bool UnactiveWell {
			get {
				if (objectType != ObjectType.Obj_Well) return false;
				var cs = (WaterColumn)this;
				return !cs.isDestroyed && !cs.activated;
			}
		}

		public bool IsFern {
			get { return GameConsts.IsObst_Fern(this.ObjectType); }
		}

        public bool IsPortal {
            get { return GameConsts.IsPortal(this.ObjectType); }
        }

		public bool IsCableway {
			get { return GameConsts.IsCableway(this.ObjectType); }
		}

		public bool IsAltar {
			get { return GameConsts.IsAltar(this.ObjectType); }
		}

		public bool IsWaterColumn {
			get { return GameConsts.IsWaterColumn(this.ObjectType); }
		}

		public bool IsHall {
			get { return GameConsts.IsHall(this.ObjectType); }
		}

		public bool IsGremlin {
			get { return GameConsts.IsGremlin(this.ObjectType); }
		}

		public bool IsSleepyhead {
			get { return GameConsts.IsObst_Sleepyhead(this.ObjectType); }
		}

		public bool IsSheep {
			get { return GameConsts.IsSheep(this.ObjectType); }
		}

		public bool IsTroll {
			get { return GameConsts.IsObst_Troll(this.ObjectType); }
		}

		#endregion

	}
}
