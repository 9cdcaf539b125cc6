/*
 * Opens the privacy-policy document in the default browser when OpenVeldemex is called.
 */
using UnityEngine;

public class VeldemexLogo : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void OpenVeldemex(){
		Application.OpenURL("http://www.privacy-policy.example/Privacy-Policy-EN.pdf");
	}
}
