using UnityEngine;

/// <summary>
/// Displays the flowers from the game manager
/// </summary>
public class LevelFlowersController : MonoBehaviour 
{
	public GameObject level1;
	public GameObject level2;
	public GameObject level3;

	private GameManager gameManager;
	
	// Holds the progress of the specific character
	private int[] levels;

	// Current State of the character
	private int currentState;
	
	// Gets the related arrays from the game manager for the specific character
	void Start () 
	{
		if (GameManager.Instance)
		{
			// The array is chosen from the object's name, tested in this order. A name that
			// matches none leaves levels null, and DisplayLevelFlower would throw.
			if (gameObject.name.Contains("Heidi"))
			{
				levels = GameManager.Instance.Heidi;
			}
			else if (gameObject.name.Contains("Grandpa"))
			{
				levels = GameManager.Instance.GrandPa;
			}
			else if (gameObject.name.Contains("Goat"))
			{
				levels = GameManager.Instance.Goat;
			}
			else if (gameObject.name.Contains("Peter"))
			{
				levels = GameManager.Instance.Peter;
			}
			else if (gameObject.name.Contains("Joseph"))
			{
				levels = GameManager.Instance.Joseph;
			}
			
			currentState = GameManager.Instance.LastState;
			
			DisplayLevelFlower();
		}
	}
	
	// Displays the new flower
	public void DisplayLevelFlower()
	{
		level1.SetActive(false);
		level2.SetActive(false);
		level3.SetActive(false);
		
		// Counts of 3 or more all show the third flower, and 0 or negative counts show none.
		if (levels[GameManager.Instance.LastState] == 1)
		{
			level1.SetActive(true);
		}
		else if (levels[GameManager.Instance.LastState] == 2)
		{
			level2.SetActive(true);
		}
		else if (levels[GameManager.Instance.LastState] >= 3)
		{
			level3.SetActive(true);
		}
	}
	
	void onEnable()
	{

	}
	
	// Checks the current state with the state of last game played on the game manager
	// Only if they are different, update the displayed flower.
	void Update () 
	{

		if (GameManager.Instance == null)
		{
			return;
		}
		// The display is rebuilt only when LastState changes, which avoids toggling objects every
		// frame.
		if (currentState != GameManager.Instance.LastState)
		{
			currentState = GameManager.Instance.LastState;
			DisplayLevelFlower();
		}
	}
}
