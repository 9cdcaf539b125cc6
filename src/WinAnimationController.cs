/*
 * Picks the win-screen character whose parent object name contains the current character's name,
 * moves the camera to that character's position, and on request reveals it and fires its initial
 * and cheering triggers.
 */
using UnityEngine;
using System.Collections;

public class WinAnimationController : MonoBehaviour 
{
	public int testing;
	public Camera CharacterCamera;
	public WinAnimationCharacter[] Characters;

	private WinAnimationCharacter _currentActiveCharacter;

	int GetCurrentCharacter(string charName)
	{
		int index = 0;
		foreach(WinAnimationCharacter character in Characters)
		{
			// Matching is by substring of the animator's parent object name. When nothing matches,
			// index 0 is returned, the same as a match on the first entry.
			if(character.CharacterAnimator.transform.parent.gameObject.name.Contains(charName))
			{
				return index;
			}
			index++;
		}
		return 0;
	}
	// Use this for initialization
	void Start () 
	{
		_currentActiveCharacter = Characters[GetCurrentCharacter(GameManager.Instance.CurrentPlayingCharacterName)];
		CharacterCamera.transform.localPosition = _currentActiveCharacter.CameraPosition;
	}

	public IEnumerator ShowCharacter()
	{
		_currentActiveCharacter.CharacterAnimator.transform.parent.gameObject.SetActive(true);
		// Both triggers are set in the same frame, initial first and then cheering.
		_currentActiveCharacter.CharacterAnimator.SetTrigger(_currentActiveCharacter.InitialTriggerName);
		_currentActiveCharacter.CharacterAnimator.SetTrigger(_currentActiveCharacter.CheeringTriggerName);
		yield return 0;
	}

	// Update is called once per frame
	void Update () 
	{
	
	}


}
