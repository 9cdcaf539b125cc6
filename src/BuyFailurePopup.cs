/*
 * Failure window for the buy screen: Open pauses the game and shows it, and Close hides it, then
 * after a 3-second preloader unpauses and loads Splash followed by HUB_Main.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BuyFailurePopup : MonoBehaviour {

    public GameObject WindowParent;
    public GameObject PreloaderFx;

    public void Open()
    {
        // Stays paused until coGoBack clears the flag.
        GameManager.Instance.GameIsPaused = true;
        WindowParent.gameObject.SetActive(true);
    }

    public void Close()
    {
        WindowParent.gameObject.SetActive(false);
        StartCoroutine(coGoBack());
    }

    IEnumerator coGoBack() {
		if(PreloaderFx) {
			PreloaderFx.SetActive(true);
		}

		yield return new WaitForSeconds (3);

		GameManager.Instance.GameIsPaused = false;
        AsyncOperation async = Application.LoadLevelAsync("Splash");
        yield return async;

        async =  Application.LoadLevelAsync ("HUB_Main");
        yield return async;
    }

}
