using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Selects the language
/// </summary>
public class LanguageSelect : MonoBehaviour 
{	
	public int Index;	// Current language index
	public Sprite[] Flags;	// Available flag sprites
	public Image ThisFlag;	// Comparison sprite for checking the current one
	public GameObject SettingsObject;	// Settings object
	bool donotSaveOnFirstLaunch = true;
	/// <summary>
	/// Gets the current language index from the GameManager and updates
	/// the flag on screen
	/// </summary>
	void Start () 
	{
		Index = GameManager.Instance.languageIndex;
		UpdateFlag(Index);	// Sets the current flag
	}
	
	/// <summary>
	/// Note : Not used
	/// </summary>
	void Update () 
	{
		
	}
	
	/// <summary>
	/// Updates the flag according to the given index and
	/// updates the GameManager language index aswell.
	/// </summary>
	public void UpdateFlag(int index_)
	{
		GameManager.Instance.languageIndex = index_;
		// The settings object is notified before the flag changes, and this happens on every call,
		// including the first one from Start.
		SettingsObject.SendMessage("ToggleLocal");
		// An index without a flag keeps the previous sprite, but the language index is still
		// stored.
		if (index_<Flags.Length)
			ThisFlag.sprite = Flags[index_];
		
		// The call from Start skips saving, so only changes the user makes are written.
		if(!donotSaveOnFirstLaunch)
			GameManager.Instance.SaveData ();
		donotSaveOnFirstLaunch = false;
	}
}
