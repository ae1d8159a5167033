/*
 * Links two cable-car stations that share the same additionalInfo_1 as partners. Once restored, a
 * cabin shuttles between them and carries waiting units across. A static list holds stations still
 * waiting for a partner: the second station with a matching key links both stations and takes the
 * first one out of the list. Restore reaches into the partner, so it needs the pair to be linked,
 * and it starts an endless coroutine that moves the cabin and teleports queued units on each
 * arrival.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TimeManagerEngine
{
    public class Cableway : BaseBuilding
    {
        [HideInInspector]
        public bool isActivated = false;
        public MeshRenderer StationVisual;

        public GameObject Cabin;
        public GameObject Repeared;

        public LineRenderer Rope;
        public Transform LeftStationRopeStart;
        public Transform RightStationRopeFinish;

        public Transform CabinLeftStation;
        public Transform CabinRightStation;

        public tk2dSpriteAnimator Door;

        List<BaseMoveableObject> unitsWaiting = new List<BaseMoveableObject>();

        bool toRight = true;
        [SerializeField] public float speed = 5;
        Vector3 dir = Vector3.zero;

        private Cableway otherPortal;
        /// <summary>
        /// Stations still without a partner; it is set back to null whenever it becomes empty.
        /// </summary>
        static List<Cableway> portalsHaventOtherPortal;

        public ParticleSystem sparkleParticles;

        [HideInInspector]
        public bool isRestore = false;
        public override void Init(ObjectType objType)
        {
            base.Init(objType);

            // additionalInfo_1 serves both as the pairing key and as this flag, which is false
            // only when the value is 1.
            isActivated = (additionalInfo_1 != 1);

            spriteObject.ForceCreateCollider();
            // When additionalInfo_2 is 1, the station shows the destroyed sprite and loses its
            // cabin and mesh collider.
            if (additionalInfo_2 == 1)
            {
                spriteObject.SetSprite("station_destroy_2");
                Destroy(Cabin);
                Destroy(gameObject.GetComponent<MeshCollider>());
            }

            if (otherPortal == null)
            {
                FindOtherPortal();
            }
        }

        static Cableway()
        {
            
        }

        private void FindOtherPortal()
        {
            if (portalsHaventOtherPortal != null)
            {
                // For example, the first station with key 3 adds itself to the list, and the next
                // one with key 3 finds it, links the two both ways and removes it.
                if ((otherPortal = portalsHaventOtherPortal.FirstOrDefault(x => x.additionalInfo_1.Equals(additionalInfo_1))) != null)
                {
                    otherPortal.otherPortal = this;                   
                    portalsHaventOtherPortal.Remove(otherPortal);
                    if (portalsHaventOtherPortal.Count == 0)
                    {
                        portalsHaventOtherPortal = null;
                    }
                    return;
                }
            }
            if(portalsHaventOtherPortal == null)
            {
                portalsHaventOtherPortal = new List<Cableway>();
            }
            portalsHaventOtherPortal.Add(this);
        }

        public void Restore()
        {
            sparkleParticles.Play();
            StationVisual.enabled = false;
            otherPortal.StationVisual.enabled = false;
            Cabin.SetActive(true);
            Cabin.transform.position = CabinLeftStation.position;
            StartCoroutine(CabinMovement());
            spriteObject.ForceCreateCollider();
            isRestore = true;
            otherPortal.isRestore = true;
            Repeared.SetActive(true);
        }

        public void HandleMoveableObjectEnteredOtherPortal(BaseMoveableObject obj)
        {
            if (!isRestore) return;
            obj.SetPause(true);
            obj.SetVisibleCharacterModel(false);
            // The unit is paused, hidden and queued in the partner's list. The partner's Teleport
            // later moves it to this station's x and y when the cabin reaches the matching end.
            otherPortal.unitsWaiting.Add(obj);
            AudioManager.I.PlaySound(AudioClipId.sound_portal);
        }

        private void Teleport(BaseMoveableObject obj)
        {
            // Only x and y change; the unit keeps its own z.
            obj.transform.position = new Vector3(otherPortal.transform.position.x, otherPortal.transform.position.y, obj.transform.position.z);
            obj.ContinueRunAnimation();
            obj.SetPause(false);
            obj.SetVisibleCharacterModel(true);
        }

        IEnumerator CabinMovement()
        {
            while (true)
            {
                if (toRight)
                {
                    dir = (otherPortal.CabinRightStation.position - Cabin.transform.position).normalized;
                    // The step is speed times gameTimeScale per frame, not per second. With speed
                    // 5 and a scale of 1 the cabin moves 5 units a frame and counts as arrived
                    // within 10 units.
                    Cabin.transform.position += dir * speed * AppTimer.I.gameTimeScale;
                    if (Vector3.Distance(Cabin.transform.position, otherPortal.CabinRightStation.position) < 10)
                    {
                        toRight = false;
                        foreach (var item in unitsWaiting)
                        {
                            Teleport(item);
                        }
                        unitsWaiting.Clear();
                    }
                }
                else
                {
                    dir = (CabinLeftStation.position - Cabin.transform.position).normalized;
                    Cabin.transform.position += dir * speed * AppTimer.I.gameTimeScale;
                    if (Vector3.Distance(Cabin.transform.position, CabinLeftStation.position) < 10)
                    {
                        toRight = true;
                        foreach (var item in otherPortal.unitsWaiting)
                        {
                            otherPortal.Teleport(item);
                        }
                        otherPortal.unitsWaiting.Clear();
                        // The door animation plays only when the cabin reaches the left station.
                        Door.Play("DoorOpenClose");
                    }
                }
                yield return null;
            }
        }
    }
}
