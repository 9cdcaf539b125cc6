/*
 * Sets the GUIText font size in proportion to the screen height. For example, with a height of
 * 1536, FontSize 2 and GMaxHeight 768, the result is 4.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AutoScaleGUIText : MonoBehaviour {
 
	public float GMaxHeight = 768;
	public float FontSize = 2;
	
	void Start () {
		GetComponent<GUIText>().fontSize = Mathf.RoundToInt((Screen.height * FontSize) / GMaxHeight);
	}
	
	void OnGUI () {
		// Recomputes only outside play mode, where the editor view may be resized.
		if( Application.isEditor == true && Application.isPlaying == false ){
			GetComponent<GUIText>().fontSize = Mathf.RoundToInt((Screen.height * FontSize) / GMaxHeight);
		}
	}
}
