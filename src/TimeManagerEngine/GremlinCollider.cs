/*
 * Lets a Gremlin grab resource obstacles that its trigger touches.
 */
namespace TimeManagerEngine
{
	using UnityEngine;

	public class GremlinCollider : MonoBehaviour
	{
		public Gremlin m_TargetUnit;
		
		private ObjectType[] m_AllowedTypes = new ObjectType[]
		{
			ObjectType.Res_Food,
			ObjectType.Res_Wood,
			ObjectType.Res_Stone,
			ObjectType.Res_Gem,
			ObjectType.Res_Coins
		};

		private void OnTriggerEnter2D(Collider2D other)
		{
			if (m_TargetUnit.IsHaveResource)
			{
				return;
			}
			var obstacle = other.gameObject.GetComponentInParent<Obstacle>();
			if (obstacle == null)
			{
				return;
			}
			for (int i = 0; i < m_AllowedTypes.Length; i++)
			{
				// Only the five resource types, and only obstacles not already queued as a task,
				// go to TakeResource; a gremlin already holding something ignores all contacts.
				if (obstacle.ObjectType == m_AllowedTypes[i] && !obstacle.IsInTaskQueue)
				{
					m_TargetUnit.TakeResource(obstacle);
					break;
				}
			}
		}
	}
}
