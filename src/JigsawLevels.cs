using UnityEngine;

/// <summary>
/// Activates a level according to the given level number.
/// Attach to a Jigsaw Object.
/// </summary>
public class JigsawLevels : MonoBehaviour 
{
	public GameObject[] Jigsaw_Levels;	// List of child Jigsaw_Levels
	
	public int CurrentLevel;
	
	private GameManager gameManager;
		
	/// <summary>
	/// Calls the Awake function of the Unity
	/// </summary>
	void Awake () 
	{		
		InitLevel();	// Sets the currentlevel and activates the Jigsaw_Level
	}

	void Update () 
	{	
	}
	
	/// <summary>
	/// Sets the currentlevel according to the game manager
	/// </summary>
	void InitLevel()
	{	
		if (GameManager.Instance)
		{
			// This value is overwritten below by Select, which is 0 for scenes that are neither
			// Afternoon nor Evening.
			CurrentLevel = GameManager.Instance.currentLevelNumber - 1; // Sets the current level according to the game manger
			
			int Select = 0;
			// Sets the current level to the index specified by the game manager
			if (Application.loadedLevelName.Contains("Afternoon"))
			{
				Select = GameManager.Instance._AfterNoonImgIndex;
				
				// Indexes 5 and above are wrapped back by 5 and stored in the GameManager,
				// assuming five pictures; for example, 7 becomes 2.
				if (Select>4)
				{
					Select-=5;
					GameManager.Instance._AfterNoonImgIndex = Select;
				}
			}
			else if (Application.loadedLevelName.Contains("Evening"))
			{
				Select = GameManager.Instance._NightImgIndex;
				
				if (Select>4)
				{
					Select-=5;
					GameManager.Instance._NightImgIndex = Select;
				}
			}
			
			CurrentLevel = Select;
		}
			
		// Activates the current Jigsaw_Level and deactivates the others
		for (int i=0;i<Jigsaw_Levels.Length;i++)
		{
			// If CurrentLevel is past the end of the array, every jigsaw stays inactive.
			if (i==CurrentLevel)
				Jigsaw_Levels[i].SetActive(true);
			else
				Jigsaw_Levels[i].SetActive(false);
		}
	}
}
