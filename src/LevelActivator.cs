using UnityEngine;

/// <summary>
/// Level activator activates the correct level
/// of an object according to the game manager
/// 
/// Attach the script to an empty object which
/// the children are all levels of one specific level
/// </summary>
public class LevelActivator : MonoBehaviour 
{
	public GameObject[] ActiveLevel;	// Holds all the levels of an object
	public int CurrentLevel;			// Which level number is active
	
	private GameManager gameManager;
	
	/// <summary>
	/// Called just after start, sets all the levels
	/// to the correct values according the current level
	/// </summary>
	void Start () 
	{
		InitLevel();
	}
	
	/// <summary>
	/// Not used.
	/// </summary>
	void Update () 
	{
	}
	
	/// <summary>
	/// Gets the current level from the game manager
	/// then sets all the levels to the correct values.
	/// </summary>
	void InitLevel()
	{	
		if (GameManager.Instance)
		{
			// currentLevelNumber is 1-based, so level 1 turns on element 0. Without a GameManager,
			// the value from the inspector is used.
			CurrentLevel = GameManager.Instance.currentLevelNumber - 1;
		}
		
		for (int i=0;i<ActiveLevel.Length;i++)
		{
			// An out-of-range level leaves every child inactive.
			if (i==CurrentLevel)
				ActiveLevel[i].SetActive(true);
			else
				ActiveLevel[i].SetActive(false);
		}
	}
}
