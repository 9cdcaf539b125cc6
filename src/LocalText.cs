using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Attach this script to gameobjects with text components
/// this script will display the text related with the language
/// </summary>
public class LocalText : MonoBehaviour 
{
	[Header("0: English - 1: Flemish - 2: French - 3: German - 4: Spanish")]
	public string[] LocalTexts;	// should be set in the inspector
	
	GameManager _GameManager;
	Text _Text;
	
	/// <summary>
	/// Gets the text component of the attached gameobject
	/// and in the texts at index 5 and 6, replaces
	/// the NEWLINE with a return character to turn into next line
	/// </summary>
	void Start () 
	{
		_Text = GetComponent<Text>();
		// At least seven entries are required; indexes 5 and 6 store line breaks as the literal
		// token NEWLINE.
		LocalTexts[5] = LocalTexts[5].Replace("NEWLINE","\n");
		LocalTexts[6] = LocalTexts[6].Replace("NEWLINE","\n");
	}
	
	/// <summary>
	/// Called every frame, gets the index from the game manager
	/// and updates the text component of the attached game object
	/// </summary>
	void Update () 
	{	
		// The text is set every frame, so a language change shows at once; an index past the array
		// end throws.
		_Text.text = LocalTexts[GameManager.Instance.languageIndex];
	}
}
