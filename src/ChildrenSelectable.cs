/*
 * In the editor outside play mode, sends SelectMe with the SelectChildren flag every frame to this
 * object and all its descendants, skipping objects that have no receiver.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ChildrenSelectable : MonoBehaviour
{
	public bool SelectChildren;
	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Application.isEditor && !Application.isPlaying)
		{
			transform.BroadcastMessage("SelectMe", SelectChildren, SendMessageOptions.DontRequireReceiver);
		}
	}
}
