/*
 * Relays animation events to a Fireman: the water-hit event ends work, Work plays a sound, and
 * honk events pass on only during Act_Obj_Demolish.
 */
namespace TimeManagerEngine
{
	using UnityEngine;

	public class FiremanAnimationEvents : MonoBehaviour
	{
		public Fireman target;
		
		public void WaterHitFinished()
		{
			target.WaterHitFinished();
		}

		public void Work()
		{
			AudioManager.I.PlaySound(AudioClipId.sound_fireman_work);
		}
		
		public void HonkOnEnemyDone()
		{
			if (target.currentAction == ActionType.Act_Obj_Demolish)
			{
				target.HonkOnEnemyDone();
			}
		}
		
		public void HonkFinished()
		{
			if (target.currentAction == ActionType.Act_Obj_Demolish)
			{
				target.HonkFinished();
			}
		}
	}
}
