/*
 * Runs a farm plot as a state machine. A Dry farm goes Dry, then ProductionInProgress, then
 * ReadyToCollectHarvest, then back to Dry. A Simple farm cycles between the last two. Init reads
 * the farm type, the destroyed flag and the mechanic from the object data. Update advances a
 * production timer and, once it runs out, switches the sprite and toggles a grow effect. A
 * separate coroutine counts down the time shown on a work panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using TimeManagerEngine;

namespace TimeManagerEngine
{
	public class Farm : BaseBuilding
	{
		[SerializeField]
		private tk2dSpriteCollectionData world5Atlas;
		[SerializeField]
		private GameObject farmAnim;

		private float effTimeOff = 0.5f;

		[HideInInspector]
		public FarmState farmState;

		public List<FarmSpriteInfo> farmSpritesInfo;

		public FarmType farmType;
		public FarmMechanic FarmMechanic;
		public bool isDestroyed = false;

		public float timeSinceLastProduct = 0;
		public float timeBetweenProduct = 5;

		public WorkPanel WorkPanel;
		private bool isEffectPlaying;

		Vector3 workPanelOffset = new Vector3(0, -25, 0);
		Vector3 workPanelPosition = Vector3.zero;

		private float timeLeft;

		private bool isStartProduction = false;

		protected FarmSpriteInfo actualSpriteInfo;

		protected override void SetInitialSprite()
		{
		}

		public override void Init (ObjectType objType)
		{
			// Offset from Obj_Farm01, so Obj_Farm01 maps to FarmType value 0 and Obj_Farm01 + 2 to
			// value 2.
			farmType = (FarmType)(objType - ObjectType.Obj_Farm01);
			if (Player.Instance.RealLevel >= GameLogicManager.EXTRA_LEVEL_INDEX && farmType == FarmType.pumpkin)
			{
				// Pumpkin farms at or past the extra level take the last sprite entry, and under
				// the same condition SetSprite draws from world5Atlas.
				actualSpriteInfo = farmSpritesInfo.Last();
			}
			else
			{
				actualSpriteInfo = farmSpritesInfo.Find(p => p.type == farmType);
			}

			// additionalInfo_1 of 1 marks the farm destroyed; additionalInfo_2 of 0 means Simple,
			// and any other value means Dry.
			isDestroyed = (additionalInfo_1 == 1);
			FarmMechanic = additionalInfo_2 == 0 ? FarmMechanic.Simple : FarmMechanic.Dry;

			base.Init (objType);

			if (!isDestroyed)
			{
				InitialState();
				InitFarm();
			}
			else
			{
				// A destroyed farm skips InitFarm, so its timer stays unset until Restore runs.
				farmState = FarmState.Destroyed;
				SetSprite(actualSpriteInfo.destroyedSpriteName);
			}
		}

		/// <summary>
		/// Unlike InitialState, this sends a Simple farm straight to ReadyToCollectHarvest.
		/// </summary>
		public void DefaultState()
		{
			if (FarmMechanic == FarmMechanic.Dry)
				farmState = FarmState.Dry;
			else
				farmState = FarmState.ReadyToCollectHarvest;
		}
		
		private void InitialState()
		{
			if (FarmMechanic == FarmMechanic.Dry)
				farmState = FarmState.Dry;
			else
				farmState = FarmState.ProductionInProgress;
		}

		/// <summary>
		/// Destroyed and ReadyToCollectHarvest both return to InitialState, but only the state
		/// changes here; Restore also resets the timer and sprite.
		/// </summary>
		public void NextState()
		{
			if (farmState == FarmState.Destroyed || farmState == FarmState.ReadyToCollectHarvest)
			{
				InitialState();
				return;
			}
			if (farmState == FarmState.ProductionInProgress)
			{
				farmState = FarmState.ReadyToCollectHarvest;
				return;
			}
			if (farmState == FarmState.Dry)
			{
				farmState = FarmState.ProductionInProgress;
				return;
			}
		}
		
		public void InitFarm()
		{
			timeBetweenProduct = ObjectsDataManager.Instance.GetProductionTime(ObjectType);
			timeSinceLastProduct = 0;
			if (FarmMechanic == FarmMechanic.Dry)
			{
				SetSprite(actualSpriteInfo.drySpritrName);
			}
			else
			{
				SetSprite(actualSpriteInfo.normalSpriteName);
			}
		}

		protected override void ShowPanel ()
		{
			base.ShowPanel ();
			if(WorkPanel == null){
				workPanelPosition = transform.position;
				// Moves the panel 180 units toward the centre near either edge. With Screen.width
				// 1024 the limit is 341 (integer division), so a farm at x 400 puts the panel at x
				// 220, then 25 lower.
				if(transform.position.x > Screen.width/3){
					workPanelPosition.x -= 180;
				}
				if(transform.position.x < -Screen.width/3){
					workPanelPosition.x += 180;
				}
				workPanelPosition += workPanelOffset;
				WorkPanel = (Instantiate(ActionPanelsManager.I.workPanel, workPanelPosition, Quaternion.identity) as GameObject).GetComponent<WorkPanel>();
			}else{
				// Later calls reuse the panel and the position stored when it was first created.
				WorkPanel.transform.position = workPanelPosition;
			}
			// The countdown is shown only while AnimationTime is running and more than 0.1
			// remains.
			if(isStartProduction && timeLeft > 0.1f){
				WorkPanel.Show(timeLeft);
			}
		}

		protected override void Update ()
		{
			base.Update ();

			// The effect is created once, offset by -50 x, +50 y and -90 z. isEffectPlaying stops
			// it being reactivated every frame, and clearing isStartProduction lets the next
			// production start a new countdown.
			if (farmState == FarmState.ReadyToCollectHarvest && !isEffectPlaying)
			{
				if(effect == null){
					effectPos = this.transform.position;
					effectPos.z-=90;
					effectPos.x-=50;
					effectPos.y+=50;
					effect = EffectManager.I.CreateEffect (EffectType.kEffect_FarmGrow, effectPos, null, true);
				}

				isEffectPlaying = true;
				isStartProduction = false;
				effect.gameObject.SetActive (true);
			}

			// Leaving the harvest state destroys the effect, so the next harvest creates a new
			// one.
			if (farmState != FarmState.ReadyToCollectHarvest && isEffectPlaying)
			{
				if (effect != null)
				{
					effect.gameObject.SetActive(false);
					Destroy(effect.gameObject);
					effect = null;
				}
				isEffectPlaying = false;
			}
			
			if (farmState == FarmState.ProductionInProgress)
			{
				SetSprite(actualSpriteInfo.normalSpriteName);
				// StartCoroutine runs AnimationTime up to its first yield at once, so
				// isStartProduction is already true on the next frame and the coroutine starts
				// only once.
				if(!isStartProduction){
					StartCoroutine(AnimationTime());
				}
			}
			farmAnim.SetActive(farmState == FarmState.ProductionInProgress);
			
			
			
			if (farmState != FarmState.ProductionInProgress) return;
			
			// Progress is scaled by the boost coefficient but the panel countdown is not: with
			// coefficient 2 and time 10, the harvest is ready after 5 seconds while the panel
			// still shows 5.
			timeSinceLastProduct += AppTimer.I.gameDTime * BoostsManager.I.WorkSpeedCoeff;
			
			if (timeSinceLastProduct >= timeBetweenProduct)
			{
				farmState = FarmState.ReadyToCollectHarvest;
				
				SetSprite(actualSpriteInfo.harvestSpriteName);
				farmState = FarmState.ReadyToCollectHarvest;
				
				AudioManager.I.PlaySound(AudioClipId.sound_farming_resources);

			}
		}

		/// <summary>
		/// Counts down from the production time, using 12 when the data gives 0, and ends at
		/// exactly 0 even if the last step overshoots.
		/// </summary>
		protected virtual IEnumerator AnimationTime(){
			isStartProduction = true;
			int time = GetProductionTime();
			if(time == 0){
				time = 12;
			}
			timeLeft = time;
			float passedTime = 0;
			while(passedTime < time){
				passedTime += AppTimer.I.gameDTime;
				timeLeft = time - passedTime;
				yield return true;
			}
			timeLeft = 0;
		}

		protected virtual int GetProductionTime(){
			return ObjectsDataManager.I.GetProductionTime(ObjectType);
		}

		void HandleOnFinishEffect()
		{
		}

		/// <summary>
		/// Brings the farm back as a fresh, non-destroyed Init would: initial state, timer reset to
		/// 0, and the normal or dry sprite.
		/// </summary>
		public virtual void Restore()
		{
			isDestroyed = false;
			InitialState();
			InitFarm();
		}
		
		protected override void HidePanel ()
		{
			base.HidePanel ();
			WorkPanel.Hide ();
		}
		
		/// <summary>
		/// The same sprite name is looked up in world5Atlas for extra-level pumpkins and in
		/// objectsAtlas otherwise.
		/// </summary>
		void SetSprite(string actualInfo){
			if(Player.Instance.RealLevel >= GameLogicManager.EXTRA_LEVEL_INDEX && farmType == FarmType.pumpkin){
				spriteObject.SetSprite(world5Atlas, actualInfo);
				return;
			}
			spriteObject.SetSprite(objectsAtlas, actualInfo);
		}
	}
}
