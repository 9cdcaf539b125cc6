/*
 * Plays one character's flower animation from progress stored on GameManager. CharacterIndex 0 to
 * 4 picks that character's level array, and the entry at LastState gives the pop level. The Popped
 * entry then chooses a pop animation on the first showing and a static show afterwards.
 */
using UnityEngine;

public class FlowerController : MonoBehaviour {

	private Animator _Animator;
	public int CharacterIndex;
	private GameManager _GameManager;
	private int[] ThisLevel;

	// Use this for initialization
	void Start () {
		_Animator = GetComponent<Animator> ();
		if (GameManager.Instance) {
			ShowFlowers();
		}
	}
	
	// Update is called once per frame
	void Update () {
	
		if(!GameManager.Instance)
			return;
	}

	void ShowFlowers()
	{
		int popLevel = 0;
		if (CharacterIndex == 0) {
			ThisLevel= GameManager.Instance.Heidi;
		}
		if (CharacterIndex == 1) {
			ThisLevel= GameManager.Instance.GrandPa;
		}
		if (CharacterIndex == 2) {
			ThisLevel= GameManager.Instance.Peter;
		}
		if (CharacterIndex == 3) {
			ThisLevel= GameManager.Instance.Joseph;
		}
		if (CharacterIndex == 4) {
			ThisLevel= GameManager.Instance.Goat;
		}		
		// Levels of 3 and above all use the third animation. For example, with Popped[2] at 0 and
		// a level of 2, Pop_02 plays, and later showings play Show_02.
		popLevel = ThisLevel[GameManager.Instance.LastState];
		if (GameManager.Instance.Popped [CharacterIndex] == 0) {
			if(popLevel == 0)
				_Animator.SetTrigger ("Show_None");
			else
			{
				if(popLevel == 1)
					_Animator.SetTrigger ("Pop_01");
				if(popLevel == 2)
					_Animator.SetTrigger ("Pop_02");
				if(popLevel >= 3)
					_Animator.SetTrigger ("Pop_03");
			}
			// Marked after the first showing, so the pop animation plays only once per character.
			GameManager.Instance.Popped [CharacterIndex] = 1;
		} else {
			if(popLevel == 0)
				_Animator.SetTrigger ("Show_None");
			else
			{
				if(popLevel == 1)
					_Animator.SetTrigger ("Show_01");
				if(popLevel == 2)
					_Animator.SetTrigger ("Show_02");
				if(popLevel >= 3)
					_Animator.SetTrigger ("Show_03");
			}
		}
	}
}
