/*
 * Moves a cloud sprite to the right using the GUI delta time, at a speed set by index: 50, 70 or
 * 90 units per second for 2, 3 or 4, and 30 for any other value. When x reaches 2000, the cloud
 * restarts at a random negative x with a height band chosen by index.
 */
using UnityEngine;

namespace TimeManagerEngine
{
	public class SkyCloud : MonoBehaviour
	{
		public int index = 1;
		private Vector3 pos = Vector3.zero;
		private float speed;

		public tk2dSpriteCollectionData cloudAtlas;
		public tk2dBaseSprite cloudSprite;


		private void Start()
		{
			pos = transform.position;

			Init(false);
		}

		public void Init(bool isChangePos = true)
		{
			speed = 30f;
			if (index == 2)
			{
				speed = 50f;
			}
			else if (index == 3)
			{
				speed = 70f;
			}
			else if (index == 4)
			{
				speed = 90f;
			}
			// The first call, from Start, keeps the position the cloud was placed at; only the
			// wrap-around picks a new random position.
			if (!isChangePos)
			{
				return;
			}
			pos.x = UnityEngine.Random.Range(-1700f, -3700f);
			if (index < 3)
			{
				pos.y = UnityEngine.Random.Range(220f, 420f);
			}
			else
			{
				pos.y = UnityEngine.Random.Range(450f, 650f);
			}
		}

		private void Update()
		{
			pos.x = pos.x + speed * AppTimer.Instance.guiDTime;
			transform.position = pos;
			if (pos.x >= 2000f)
			{
				Init(true);
			}
		}
	}
}
