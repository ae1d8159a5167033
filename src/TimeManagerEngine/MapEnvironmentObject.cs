/*
 * Map decoration that is made active on start. Whenever MetaMapManager raises OnMapButtonUpdate
 * and the player has reached levelNum, it stops its animation and replays it after a random delay
 * of 0 to 2 seconds, which staggers objects that refresh at the same moment.
 */
using UnityEngine;

namespace TimeManagerEngine
{
	public class MapEnvironmentObject : MonoBehaviour
	{
		public int levelNum;
		public GameObject envObject;
		public Animation anim;

		private void Start()
		{
			wqLocalSingletonBehaviour<MetaMapManager>.Instance.OnMapButtonUpdate += HandleOnMapButtonUpdate;
			HandleOnMapButtonUpdate();
			envObject.SetActive(true);
		}

		void HandleOnMapButtonUpdate()
		{
			if (Player.Instance.MaxAvailableLevel >= levelNum && anim != null)
			{
				StartCoroutine(EI_AnimDelay());
			}
		}

		System.Collections.IEnumerator EI_AnimDelay()
		{
			anim.Stop();
			yield return new WaitForSeconds(Random.Range(0f, 2f));
			anim.Play();
		}
	}
}
