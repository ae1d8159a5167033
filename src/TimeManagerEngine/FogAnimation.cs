/*
 * Pulses a fog sprite's alpha and scale with two shared curves taken from ObjectsManager. Each
 * curve has its own ping-pong time cursor packed into a Vector3: x is the current time, y the
 * direction (+1 or -1), and z the speed.
 */
using UnityEngine;

namespace TimeManagerEngine {
	public class FogAnimation : MonoBehaviour {

		public tk2dBaseSprite sprite;

		[SerializeField]
		[Tooltip("x -- curTime\ny -- sign\nz -- time scale")]
		Vector3 alphaTimeInfo;

		[SerializeField]
		[Tooltip("x -- curTime\ny -- sign\nz -- time scale")]
		Vector3 scaleTimeInfo;

		wqCustomClip clip_alpha;
		wqCustomClip clip_scale;

		/// <summary>
		/// The cursors restart on each enable. Without a sprite on this object the component
		/// disables itself.
		/// </summary>
		void OnEnable () {
			clip_alpha = ObjectsManager.I.clip_fog_alpha;			
			clip_scale = ObjectsManager.I.clip_fog_scale;	

			ResetTimeInfo(ref alphaTimeInfo);
			ResetTimeInfo(ref scaleTimeInfo);

			if (sprite == null) {
				sprite = GetComponent<tk2dBaseSprite>();
				if (sprite == null) {
					this.enabled = false;
					return;
				}
			}

		}

		void Update () {
			if (clip_alpha != null) {
				sprite.alpha = clip_alpha.GetAlphaValue(alphaTimeInfo.x);
				IncCurTime(ref alphaTimeInfo, clip_alpha);
			}

			if (clip_scale != null) {
				sprite.scale = clip_scale.GetScale(scaleTimeInfo.x);
				IncCurTime(ref scaleTimeInfo, clip_scale);
			}
		}

		/// <summary>
		/// Ping-pong: a time below 0 is clamped to 0 and the cursor runs forward; a finished clip
		/// clamps to MaxAnimTime and the cursor runs backward. With z = 2, the cursor moves 2 ×
		/// deltaTime per frame.
		/// </summary>
		void IncCurTime(ref Vector3 timeInfo, wqCustomClip clip) {

			
			if (timeInfo.x < 0f) {
				timeInfo.x = 0f;
				timeInfo.y = 1f;
			}

			if (clip.IsAnimFinished(timeInfo.x)) {
				timeInfo.x = clip.MaxAnimTime;
				timeInfo.y = -1f;
			}
			timeInfo.x += Time.deltaTime * timeInfo.z * timeInfo.y;
		}

		/// <summary>
		/// A speed of zero is replaced by 1 so the cursor always moves.
		/// </summary>
		void ResetTimeInfo(ref Vector3 timeInfo) {
			timeInfo.x = 0f;
			timeInfo.y = 1f;

			if (Mathf.Approximately(timeInfo.z, 0f)) {
				timeInfo.z = 1f;
			}
		}

	}

}
