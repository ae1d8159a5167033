/*
 * Waits a frame at a time until BoostsManager has a non-empty boosts list. Then it shows or hides
 * each assigned boost item by whether its boost is available.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TimeManagerEngine
{
	public class BoostsPanel : MonoBehaviour
	{
		#region Fields

		[SerializeField]
        private List<UIBoostItem> boostItems;

		#endregion Fields

		#region Methods

		/// <summary>
		/// Unity runs an IEnumerator Start as a coroutine, so the wait does not block the frame.
		/// </summary>
		private IEnumerator Start()
        {
            while (elrorel.wqLocalSingletonBehaviour<BoostsManager>.I.boosts == null || elrorel.wqLocalSingletonBehaviour<BoostsManager>.I.boosts.Count == 0)
            {
                yield return null;
            }
            foreach (UIBoostItem uiBoostItem in this.boostItems)
            {
                uiBoostItem.gameObject.SetActive(uiBoostItem.boost.isAvailable);
            }
        }

		#endregion Methods
	}
}
