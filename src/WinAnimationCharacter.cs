/*
 * Serializable win setup: an animator, a camera position and two trigger names.
 */
using UnityEngine;

[System.Serializable]
public struct WinAnimationCharacter
{
	public Animator CharacterAnimator;
	public Vector3 CameraPosition;
	public string InitialTriggerName;
	public string CheeringTriggerName;
}
