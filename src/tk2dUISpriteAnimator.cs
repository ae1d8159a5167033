/*
 * Plays sprite animation from UI time in LateUpdate, so frames keep moving even when the game's
 * time scale is zero.
 */
using UnityEngine;

/// <summary>
///	A specialized Sprite animator that animates using dot-net update
/// so that animations can play re-gardless of timescale
/// </summary>
[AddComponentMenu("2D Toolkit/UI/Core/tk2dUISpriteAnimator")]
public class tk2dUISpriteAnimator : tk2dSpriteAnimator
{
	public override void LateUpdate()
	{
		UpdateAnimation(tk2dUITime.deltaTime);
	}
}
