/*
 * A water source for Firemen: either a water column or a well, marked destroyed when
 * additionalInfo_1 is 1 and shown by the matching sprite. A well must also be activated before
 * CanUsedForWatering reports true. GetFreeQueuePoint offers work point 0 first, then the first
 * free point from index 2 onward.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TimeManagerEngine
{
    public class WaterColumn : BaseMapObject
    {
        public WorkPoint waterPoint
        {
            get
            {
                // Requires at least one work point.
                return this.workPoints[0];
            }
        }

        public bool activated = false;
        public GameObject WaterEffect;
        public List<Fireman> queue = new List<Fireman>();
        public bool isDestroyed;
        public GameObject bucket;

        public override void Init(ObjectType objType)
        {
            this.isDestroyed = this.additionalInfo_1 == 1;
            base.Init(objType);
            // An additionalInfo_2 of 0 is raised to 1.
            if (this.additionalInfo_2 == 0)
                this.additionalInfo_2 = 1;
            string baseName = "water_column_1";
            if (objType == ObjectType.Obj_Well)
                baseName = "well";
            string objName = baseName + (this.isDestroyed ? "_destroyed" : "");
            this.spriteObject.SetSprite(this.objectsAtlas, objName);
        }
        public bool CanUsedForWatering()
        {
            if (this.ObjectType == ObjectType.Obj_Well)
                return !this.isDestroyed && this.activated;
            return !this.isDestroyed;
        }

        public void Activate()
        {
            // Non-well objects ignore activation, and the well also reports it to TaskManager.
            if (this.ObjectType != ObjectType.Obj_Well)
                return;
            this.activated = true;
            this.spriteObject.SetSprite(this.objectsAtlas, "well_activated");
            TaskManager.I.OnWellActivated();
        }

        public void Restore()
        {
            // Restore does not clear activated, but it resets a well's sprite to "well", not
            // "well_activated".
            this.isDestroyed = false;
            if (this.ObjectType == ObjectType.Obj_Well)
                this.spriteObject.SetSprite(this.objectsAtlas, "well");
            else
                this.spriteObject.SetSprite(this.objectsAtlas, "water_column_1");
        }

        public WorkPoint GetFreeQueuePoint()
        {
            if (this.waterPoint.IsFree)
                return this.waterPoint;
            // Index 1 is never offered. Returns null when none of the points from index 2 onward
            // is free.
            return this.workPoints.Skip(2).FirstOrDefault(a => a.IsFree);
        }
    }
}
