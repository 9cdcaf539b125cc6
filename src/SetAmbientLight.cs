using UnityEngine;

// Sets ambient light whereever scene gets loaded.

[ExecuteInEditMode]
public class SetAmbientLight : MonoBehaviour {
	public Color AmbientColor;
	public bool ActiveInEditor;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Applies the colour every frame in play mode and, because of ExecuteInEditMode, in the
		// editor as well while ActiveInEditor is set.
		if(Application.isPlaying || ActiveInEditor) 
		{	
			RenderSettings.ambientLight = AmbientColor;
		}
	}
}
