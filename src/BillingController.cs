/*
 * Sells the full version as a single in-app purchase through Prime31's Google Play billing plugin.
 * Awake starts billing and a 10-second timeout. The billing-supported callback cancels that
 * timeout and queries inventory for the one SKU, whose price then fills PriceText. A buy click
 * only opens the parental gate, and the purchase is requested once the gate reports success and
 * inventory has arrived. Success in a purchase or consume stores the FullVersion flag and reloads
 * the hub through Back, while setup failures go through FailedToBuy. Event handlers are attached
 * in OnEnable and detached in OnDisable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Prime31;
using UnityEngine;
using UnityEngine.UI;

public class BillingController : MonoBehaviour {
	const string Key = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

    public BuyFailurePopup FailurePopup;

	public GameObject PreloaderFx;
	public Text PriceText;
	public GameObject ParentalGate;

    public GameObject ProcessingView;

	/// <summary>
	/// Filled only by a successful inventory query; ParentalGateSuccess treats a null or empty SKU
	/// list as not ready to buy.
	/// </summary>
	List<GooglePurchase> _mPurchases;
	List<GoogleSkuInfo> _mSkus;

	/// <summary>
	/// Setup timeout started in Awake. It is stopped by the billing-supported callback, by
	/// FailedToBuy and by Back, so the failure popup is not raised late once setup has gone on.
	/// </summary>
	Coroutine timeOut;

	private void Awake() {
		GoogleIAB.init(Key);
		// If billing support is not reported within 10 seconds, coBuyTimeOut calls FailedToBuy.
		timeOut = StartCoroutine (coBuyTimeOut (10));
        UnityEngine.Analytics.Analytics.CustomEvent("BuyScreenClicked");
	}

	void OnEnable() {
		// Listen to all billing events
		GoogleIABManager.billingSupportedEvent 			+= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent      	+= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent 	+= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent    	+= queryInventoryFailedEvent;
		GoogleIABManager.purchaseSucceededEvent       	+= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent          	+= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent	+= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent		+= consumePurchaseFailedEvent;

		// When the test request fails, the buy screen fails at once instead of waiting for the
		// timeout.
		if (!IsConnectedToInternet ()) {
			FailedToBuy ();
		}
	}


	void OnDisable() {
		// Remove all event handlers
		GoogleIABManager.billingSupportedEvent 			-= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent 		-= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent 	-= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent 		-= queryInventoryFailedEvent;
		GoogleIABManager.purchaseSucceededEvent 		-= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent 			-= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent 	-= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent 	-= consumePurchaseFailedEvent;
	}

	/// <summary>
	/// Makes a synchronous request to the given URL and returns true only for a status from 200 to
	/// 298; any exception while requesting gives false.
	/// </summary>
	public bool IsConnectedToInternet( string resource = "http://google.com"){
		System.Net.HttpWebRequest webRequest = (System.Net.HttpWebRequest)System.Net.WebRequest.Create (resource);
		try{
			using(System.Net.HttpWebResponse  webResponse = (System.Net.HttpWebResponse)webRequest.GetResponse()){
				if((int)webResponse.StatusCode>=200 && (int)webResponse.StatusCode<299){
					return true;
				}
			}
		}catch{
			return false;
		}
		return false;
	}

	private void billingSupportedEvent() {
		Debug.Log(" INFO >>> billingSupportedEvent");
		// Billing is available, so the timeout is cancelled before the inventory query for the
		// single SKU.
		StopCoroutine (timeOut);
		string[] skus = { "upgrade_heidi_full" };
		GoogleIAB.queryInventory( skus );
	}
	
	
	private void billingNotSupportedEvent( string error ) {
		Debug.Log("ERROR - billingNotSupportedEvent: " + error);
		FailedToBuy ();
	}
	
	
	// calbacks after a queryInventory
	private void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus ) {
		PreloaderFx.SetActive (false);
		Debug.Log( string.Format( "queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count ) );
		Prime31.Utils.logObject( purchases );
		Prime31.Utils.logObject( skus );
		_mPurchases = purchases;
		_mSkus = skus;

		// The label shows the first SKU returned, matching the one-element list queried in
		// billingSupportedEvent.
		string price = _mSkus [0].price;
		string currency = _mSkus [0].priceCurrencyCode;

		PriceText.text = price + " " + currency;
	}
	
	private void queryInventoryFailedEvent( string error ) {
		Debug.Log("queryInventoryFailedEvent: " + error);
		FailedToBuy ();
	}

	private void purchaseSucceededEvent( GooglePurchase purchase ) {
		Debug.Log("purchaseSucceededEvent: " + purchase);
        UnityEngine.Analytics.Analytics.CustomEvent("PurchaseSuccessful");
        ProcessingView.SetActive(false);
		UnlockPurchase ();
	}
	
	/// <summary>
	/// A failed purchase only hides the processing view; the buy screen stays open and no failure
	/// popup is shown.
	/// </summary>
	private void purchaseFailedEvent( string error, int response ) {
		Debug.Log("purchaseFailedEvent: " + error + ", response: " + response );
        UnityEngine.Analytics.Analytics.CustomEvent("PurchaseUnsuccessful", new Dictionary<string, object> {
            { "error_message", error }
        });
        ProcessingView.SetActive(false);
	}

	/// <summary>
	/// Consuming the product serves as the restore path, so its success unlocks the game the same
	/// way a purchase does.
	/// </summary>
	private void consumePurchaseSucceededEvent( GooglePurchase purchase ) {
		Debug.Log("consumePurchaseSucceededEvent: " + purchase);
        UnityEngine.Analytics.Analytics.CustomEvent("Restore Successful");
        ProcessingView.SetActive(false);
		UnlockPurchase ();
	}

    private void consumePurchaseFailedEvent(string error) {
        Debug.Log("consumePurchaseFailedEvent: " + error);
        ProcessingView.SetActive(false);
        UnityEngine.Analytics.Analytics.CustomEvent("RestoreUnsuccsessful", new Dictionary<string, object> {
            { "error_message", error }
        });
    }

    /// <summary>
    /// A click only shows the parental gate; the purchase itself waits for ParentalGateSuccess.
    /// </summary>
    public void BuyProduct(string _productIdentifier)
    {
        UnityEngine.Analytics.Analytics.CustomEvent("BuyButtonClicked");
        if (!ParentalGate.activeSelf)
        {
            ParentalGate.SetActive(true);
        }
    }

    /// <summary>
    /// Called by the quiz with its result, and a wrong answer leaves the gate open. On success the
    /// purchase is requested only when inventory has loaded; otherwise the screen fails as if
    /// billing were unavailable.
    /// </summary>
    public void ParentalGateSuccess(bool wasSuccessul)
    {
        if (wasSuccessul)
        {
            ParentalGate.SetActive(false);
            ProcessingView.SetActive(true);
            if (_mSkus != null && _mSkus.Count > 0)
            {
                GoogleIAB.purchaseProduct("upgrade_heidi_full");
            }
            else
            {
                FailedToBuy();
            }
        }
    }

    /// <summary>
    /// Runs FailedToBuy after the given number of seconds unless it is stopped first.
    /// </summary>
    IEnumerator coBuyTimeOut(float timeOut) {
		yield return new WaitForSeconds (timeOut);
		FailedToBuy ();
	}

	/// <summary>
	/// Shared failure path: it hides the gate and the processing view, cancels the timeout, opens
	/// the popup if one is assigned and releases the billing service. Closing that popup is what
	/// leads back to the hub.
	/// </summary>
	void FailedToBuy() {
        ParentalGate.SetActive(false);
        ProcessingView.SetActive(false);
        StopCoroutine (timeOut);

		if(FailurePopup) {
			FailurePopup.Open ();
		}

		GoogleIAB.unbindService ();
    }

	void UnlockPurchase() {
        // HideTimeTrialButton reads this PlayerPrefs key to decide whether the trial UI is shown.
        PlayerPrefs.SetInt("FullVersion", 1);
        GameManager.Instance.RefreshAfterBuy();

		Back ();
    }

	/// <summary>
	/// Blocks the tagged InputController and shows the preloader. After 3 seconds it loads Splash
	/// and then HUB_Main.
	/// </summary>
	IEnumerator PlayLoader() {
		//disable input in case user is clicking buy screen buttons
		GameObject inputController = GameObject.FindGameObjectWithTag ("InputController");
		if (inputController) {
			inputController.GetComponent<InputController> ().IsInputAllowed = false;
		}

		if(PreloaderFx) {
			PreloaderFx.SetActive(true);
		}

		//delay for 3 seconds so preloader gets to play
		yield return new WaitForSeconds (3);
	
		AsyncOperation async = Application.LoadLevelAsync ("Splash");
		yield return async;
	
		async = Application.LoadLevelAsync ("HUB_Main");
		yield return async;
	}
    
	/// <summary>
	/// Cancels the timeout and releases billing before leaving; UnlockPurchase also ends here.
	/// </summary>
	public void Back() {
		StopCoroutine (timeOut);
		GoogleIAB.unbindService ();
        StartCoroutine(PlayLoader());
	}

	/// <summary>
	/// The result arrives through the consume callbacks above.
	/// </summary>
	public void RestorePurchase() {
		GoogleIAB.consumeProduct ("upgrade_heidi_full");
	}

}
