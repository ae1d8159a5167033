/*
 * Exposes stun animation event methods bound to a Humorist reference.
 */
namespace TimeManagerEngine
{
	using UnityEngine;

	public class HumoristAnimationEvents : MonoBehaviour
	{
		public Humorist target;

		public void StunObject()
		{
		}

		public void StunAnimFinished()
		{
		}
	}
}
