/*
 * Holds a Selectable flag, which SelectMe sets to the value of its argument.
 */
using UnityEngine;

/// Add this component to any of the interactible objects in your scene. 
[ExecuteInEditMode]
public class ObjectSelector : MonoBehaviour
{
	public bool Selectable;

	void SelectMe(bool Select)
	{
        Selectable = Select;
	}
}
