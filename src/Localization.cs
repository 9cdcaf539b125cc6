using UnityEngine;

public class Localization : MonoBehaviour 
{
	public string[] LocalFolders;	// All the voice folders

	void Start () 
	{
		
	}
	
	void Update () 
	{
		
	}
	
	/// <summary>
	/// Gets the voice folder of the given index
	/// </summary>
	public string GetFolder(int Index)
	{
		if (Index<LocalFolders.Length)
			return LocalFolders[Index];
		// Indexes 5 and 6 fall back to fixed names only when the array is too short to hold them.
		if (Index==5)
			return "Portugese";
		if (Index==6)
			return "Russian";
		return string.Empty;
	}
}
