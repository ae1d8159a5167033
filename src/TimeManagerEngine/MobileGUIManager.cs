/*
 * Init shifts the assigned upper-centre camera anchor to a fixed 175-pixel y offset, with x at
 * zero.
 */
using System;
using UnityEngine;

namespace TimeManagerEngine {
	[Serializable]
	public class MobileGUIManager {
		private const float OffsetY = 175f;
		
		[SerializeField] private tk2dCameraAnchor _anchorUpperCenter;
		
		public void Init() {
			_anchorUpperCenter.AnchorOffsetPixels = new Vector2(0, OffsetY);
		}
		
	}
}
