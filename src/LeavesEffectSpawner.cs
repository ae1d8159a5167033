/*
 * On trigger entry, spawns one child copy of the effect prefab and destroys it after the set
 * lifetime; further entries are ignored until it is gone.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class LeavesEffectSpawner : MonoBehaviour
{
	[SerializeField]
	private GameObject effectPrefab;

	[SerializeField]
	private float effectLifetime;

	private GameObject effect;

	private void OnTriggerEnter(Collider other)
	{
		if (effect != null)
		{
			return;
		}

		effect = Instantiate(effectPrefab, transform.position, Quaternion.identity, transform);

		Destroy(effect, effectLifetime);
	}
}
