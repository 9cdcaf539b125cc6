/*
 * Turns off two groups of objects set in the inspector. PreHide deactivates every filled slot of
 * PreHideObjects, and PostHide does the same for PostHideObjects.
 */
using UnityEngine;

public class Action_Controller : MonoBehaviour {

	public GameObject[]		PreHideObjects;
	public GameObject[]		PostHideObjects;

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

	void PostHide ()
	{
		int i = 0;

		while (i < PostHideObjects.Length)
		{
			// Unity's bool conversion skips empty slots and destroyed objects.
			if (PostHideObjects[i])
			{
				PostHideObjects[i].SetActive(false);
			}

			i++;
		}
	}

	void PreHide ()
	{
		int i = 0;

		while (i < PreHideObjects.Length)
		{
			if (PreHideObjects[i])
			{
				PreHideObjects[i].SetActive(false);
			}
			
			i++;
		}
	}
}
