/*
 * Upsell window that pauses the game while open and, when the player chooses to buy, records in
 * PlayerPrefs that it has been shown before loading the Buy scene after a 3-second preloader.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BuyInfoPopup : MonoBehaviour {
	public const string PLAYER_PREFS_HAS_BEEN_SHOWN_KEY = "buy_popup_has_been_shown";
	
	public GameObject WindowParent;
	public GameObject PreloaderFx;

	public bool HasBeenShown {
		get {
			// A missing key reads as 0, so the popup counts as not shown until coOpenBuyScreen
			// writes 1.
			return PlayerPrefs.GetInt (PLAYER_PREFS_HAS_BEEN_SHOWN_KEY, 0) > 0;
		} 
	}
	
	public void Open() {
		GameManager.Instance.GameIsPaused = true;
		WindowParent.gameObject.SetActive(true);
	}
	
	public void Close() {
		WindowParent.gameObject.SetActive(false);
		GameManager.Instance.GameIsPaused = false;
	}
	
	public void GoToBuyScreen() {
		StartCoroutine (coOpenBuyScreen ());
    }

	IEnumerator coOpenBuyScreen() {
		// The flag is saved to disk before the wait and scene load, so it is already stored when
		// the scene changes.
		PlayerPrefs.SetInt (PLAYER_PREFS_HAS_BEEN_SHOWN_KEY, 1);
		PlayerPrefs.Save ();

		if(PreloaderFx) {
			PreloaderFx.SetActive(true);
		}
		
		yield return new WaitForSeconds (3);
		
		// Unpausing happens before the load because the game manager outlives this scene.
		GameManager.Instance.GameIsPaused = false;
		AsyncOperation async = Application.LoadLevelAsync("Buy");
		yield return async;
	}
}
