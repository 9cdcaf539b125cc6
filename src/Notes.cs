/*
 * Holds a text note and a lock flag; it has no behaviour.
 */
using UnityEngine;

public class Notes : MonoBehaviour 
{
	public string NoteText=string.Empty;
	public bool Locked;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
