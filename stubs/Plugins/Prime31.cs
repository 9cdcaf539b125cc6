// Stand-in for the Prime31 Google Play billing plug-in (GoogleIAB, GoogleIABManager, GooglePurchase,
// GoogleSkuInfo, Utils). A billing service is not rebuilt: this one answers unpaid. Each answer is
// raised on the next frame, as the store answers after the call returns: init makes billing supported;
// queryInventory answers with no purchases and one GoogleSkuInfo per sku, priced from the IAB_PRICE
// setting ("amount currency"); purchaseProduct and consumeProduct are refused; unbindService ends the
// session (logged); answers already under way still arrive.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public class GooglePurchase
	{
		public string productId;
		public string orderId;
		public string packageName;
		public string developerPayload;
		public string type = "inapp";

		public override string ToString() { return string.Format("<GooglePurchase> productId: {0}, orderId: {1}", productId, orderId); }
	}

	public class GoogleSkuInfo
	{
		public string productId;
		public string title;
		public string description;
		public string price;
		public string priceCurrencyCode;
		public string type = "inapp";

		public override string ToString() { return string.Format("<GoogleSkuInfo> productId: {0}, price: {1} {2}", productId, price, priceCurrencyCode); }
	}

	public static class Utils
	{
		public static void logObject(object obj)
		{
			IEnumerable items = obj as IEnumerable;
			if (items == null) { Debug.Log(obj); return; }
			foreach (object item in items) Debug.Log(item);
		}
	}

	public class GoogleIABManager : MonoBehaviour
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		public static event Action<string, int> purchaseFailedEvent;
		public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;

		internal static readonly Queue<Action> answers = new Queue<Action>();

		// The store answers after the call that asked returns, one frame later.
		void Update()
		{
			while (answers.Count > 0) answers.Dequeue()();
		}

		internal static void BillingSupported() { if (billingSupportedEvent != null) billingSupportedEvent(); }
		internal static void InventoryAnswered(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
		{
			if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus);
		}
		internal static void PurchaseFailed(string error, int response) { if (purchaseFailedEvent != null) purchaseFailedEvent(error, response); }
		internal static void ConsumeFailed(string error) { if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error); }
	}

	public static class GoogleIAB
	{
		const int ItemNotOwned = 8;

		static void Answer(Action answer)
		{
			if (GameObject.Find("GoogleIABManager") == null)
			{
				GoogleIABManager.answers.Clear();
				GameObject manager = new GameObject("GoogleIABManager");
				manager.AddComponent<GoogleIABManager>();
				UnityEngine.Object.DontDestroyOnLoad(manager);
			}
			GoogleIABManager.answers.Enqueue(answer);
		}

		public static void init(string publicKey)
		{
			Answer(GoogleIABManager.BillingSupported);
		}

		public static void queryInventory(string[] skus)
		{
			string[] price = (Environment.GetEnvironmentVariable("IAB_PRICE") ?? "2.99 EUR").Split(' ');
			List<GoogleSkuInfo> info = new List<GoogleSkuInfo>();
			foreach (string sku in skus)
				info.Add(new GoogleSkuInfo { productId = sku, title = sku, price = price[0], priceCurrencyCode = price.Length > 1 ? price[1] : "" });
			Answer(() => GoogleIABManager.InventoryAnswered(new List<GooglePurchase>(), info));
		}

		public static void purchaseProduct(string sku) { purchaseProduct(sku, ""); }
		public static void purchaseProduct(string sku, string developerPayload)
		{
			Answer(() => GoogleIABManager.PurchaseFailed("Purchase of " + sku + " refused: no payment made", 1));
		}

		public static void consumeProduct(string sku)
		{
			Answer(() => GoogleIABManager.ConsumeFailed("Item " + sku + " not owned (response " + ItemNotOwned + ")"));
		}

		public static void unbindService()
		{
			Debug.Log("billing service unbound");
		}
	}
}
