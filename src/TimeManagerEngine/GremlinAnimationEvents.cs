/*
 * Relays the PickUp animation event to the referenced Gremlin's PickUpResource.
 */
namespace TimeManagerEngine
{
	using UnityEngine;

	public class GremlinAnimationEvents : MonoBehaviour
	{
		public Gremlin m_TargetUnit;

		public void PickUpResource()
		{
			m_TargetUnit.PickUpResource();
		}
	}
}
