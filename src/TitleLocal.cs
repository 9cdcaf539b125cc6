/*
 * Shows the title sprite for the current language by indexing Titles with
 * GameManager.Instance.languageIndex every frame, so a language change shows at once. Titles needs
 * an entry for every language index.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleLocal : MonoBehaviour {

	public Sprite[] Titles;
	
	SpriteRenderer _Renderer;
	GameManager _GameManager;
	public bool _IsSpriteRenderer = true;
	Image _SpriteUsed;
	
	
	// Use this for initialization
	void Start () {
		// True uses the UI Image and false uses the SpriteRenderer; only the one chosen is
		// fetched.
		if(!_IsSpriteRenderer)
			_Renderer = GetComponent<SpriteRenderer>();
		else
			_SpriteUsed = GetComponent<Image>();
			
	}
	
	// Update is called once per frame
	void Update () {
		if(!_IsSpriteRenderer)
			_Renderer.sprite = Titles[GameManager.Instance.languageIndex];
		else
			_SpriteUsed.sprite = Titles[GameManager.Instance.languageIndex];
	}
}
