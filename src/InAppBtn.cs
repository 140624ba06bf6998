/*
 * Runs Google Play billing through OpenIAB. Start maps each SKU and initializes the service, and
 * the handlers are attached only while the component is enabled. A billing-supported event marks
 * the service ready and queries inventory. That query result rewrites the RemoveAds preference
 * from owned premium or pro purchases and consumes any coin purchases left over. PurchaseCall
 * forwards requests only once billing is ready. A successful purchase either credits Coins and
 * consumes the item, or stores a permanent flag.
 */
using UnityEngine;
using System.Collections.Generic;
using OnePF;

public class InAppBtn : MonoBehaviour {

	private const string SKU = "sku";
	public const string SKU_10000_COINS = "buy_10000_coins";
	public const string SKU_50000_COINS = "buy_50000_coins";
	public const string SKU_100000_COINS = "buy_100000_coins";
	public const string SKU_1000000_COINS = "buy_1000000_coins";
	public const string SKU_PREMIUM_PACK = "premium_pack";
	public const string SKU_BUY_PRO = "buy_pro";


	/// <summary>
	/// This gates PurchaseCall and is changed only by the billing supported and not-supported
	/// events.
	/// </summary>
	bool _isInitialized = false;
	/// <summary>
	/// Each handler overwrites this with its latest status or error text.
	/// </summary>
	private string _label = string.Empty;
	private Inventory _inventory;
	/// <summary>
	/// Stays false until an inventory query succeeds, then reflects ownership of the pro SKU.
	/// </summary>
	public static bool userHasPro;
	/// <summary>
	/// OnDisable removes the same handlers, so re-enabling does not attach them twice.
	/// </summary>
	void OnEnable() {
		OpenIABEventManager.billingSupportedEvent += billingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent += billingNotSupportedEvent;
		OpenIABEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		OpenIABEventManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent;
		OpenIABEventManager.purchaseFailedEvent += purchaseFailedEvent;
		OpenIABEventManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		OpenIABEventManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}

	void OnDisable() {
		OpenIABEventManager.billingSupportedEvent -= billingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		OpenIABEventManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		OpenIABEventManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		OpenIABEventManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		OpenIABEventManager.purchaseFailedEvent -= purchaseFailedEvent;
		OpenIABEventManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		OpenIABEventManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}

	void Awake() {
		// Persists across scenes, so the event hookup and ready state carry over after each load.
		DontDestroyOnLoad (gameObject);
	}
	// Use this for initialization
	void Start() {
		// Each internal SKU maps to the identical Google store id, and the mappings are registered
		// before OpenIAB.init below.
		OpenIAB.mapSku(SKU_10000_COINS, OpenIAB_Android.STORE_GOOGLE, SKU_10000_COINS);
		OpenIAB.mapSku(SKU_50000_COINS, OpenIAB_Android.STORE_GOOGLE, SKU_50000_COINS);
		OpenIAB.mapSku(SKU_100000_COINS, OpenIAB_Android.STORE_GOOGLE, SKU_100000_COINS);
		OpenIAB.mapSku(SKU_1000000_COINS, OpenIAB_Android.STORE_GOOGLE, SKU_1000000_COINS);
		OpenIAB.mapSku(SKU_PREMIUM_PACK, OpenIAB_Android.STORE_GOOGLE, SKU_PREMIUM_PACK);
		OpenIAB.mapSku(SKU_BUY_PRO, OpenIAB_Android.STORE_GOOGLE, SKU_BUY_PRO);

		string key = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

		// Only the Google store is preferred or available, and every purchase is verified against
		// the store key.
		var options = new Options { checkInventory = false, 
			verifyMode = OptionsVerifyMode.VERIFY_EVERYTHING, 
			storeKeys = new Dictionary<string, string> {{ OpenIAB_Android.STORE_GOOGLE, key }}, 
			prefferedStoreNames = new string[]{ OpenIAB_Android.STORE_GOOGLE }, 
			availableStoreNames = new string[]{ OpenIAB_Android.STORE_GOOGLE }
		};
		options.storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT;
		
		// Transmit options and start the service
		OpenIAB.init( options );
	}

	public void PurchaseCall(string productType)
	{
		// A request made before billing support is reported is dropped with no callback.
		if(_isInitialized)
		{
			OpenIAB.purchaseProduct( productType );
		}
	}


	void billingSupportedEvent() {
		_isInitialized = true;
		Debug.Log ("billingSupportedEvent");
		// Only the pro SKU is named in the query, yet the handler also reads premium and coin SKUs
		// from the returned inventory.
		OpenIAB.queryInventory( new string[]{ SKU_BUY_PRO } );
	}
	
	void billingNotSupportedEvent( string error ) {
		_isInitialized = false;
		Debug.Log ("billingNotSupportedEvent: " + error);
	}
	
	void queryInventorySucceededEvent( Inventory inventory ) {
		Debug.Log( "queryInventorySucceededEvent: " + inventory );

		// A null inventory leaves every preference unchanged.
		if (inventory != null) {
			_label = inventory.ToString();
			this._inventory = inventory;

			Purchase premium_pack = inventory.GetPurchase(SKU_PREMIUM_PACK);
			bool hasPurchased = premium_pack != null;
			Debug.Log("User " + (hasPurchased ? "HAS" : "HAS NOT") + " purchased premium pack");
			
			// RemoveAds is first set from premium ownership, then forced to 1 if pro is owned. For
			// example, with no premium but with pro, the value goes 0 and then 1.
			if(hasPurchased)
			{
				PlayerPrefs.SetInt("RemoveAds", 1);
				PlayerPrefs.Save();

				// This needs an active object named AdMob. If it is absent, Find returns null and
				// this line throws.
				GameObject.Find("AdMob").GetComponent<GoogleMobileAdsDemoScript>().HideAd();
			}
			else
			{
				PlayerPrefs.SetInt("RemoveAds", 0);
				PlayerPrefs.Save();
			}

			Purchase buy_pro = inventory.GetPurchase(SKU_BUY_PRO);
			bool purchaseSuccessful = buy_pro != null;
			userHasPro = purchaseSuccessful;
			Debug.Log("User " + (purchaseSuccessful ? "HAS" : "HAS NOT") + " purchased pro");
			
			if(purchaseSuccessful)
			{
				PlayerPrefs.Save();
				PlayerPrefs.SetInt("RemoveAds", 1);
				PlayerPrefs.Save();

				GameObject.Find("AdMob").GetComponent<GoogleMobileAdsDemoScript>().HideAd();
			}

			// Leftover coin purchases are consumed here without crediting coins. Crediting happens
			// only in purchaseSucceededEvent.
			Purchase purchase = inventory.GetPurchase( SKU_10000_COINS );
			if(purchase != null)
			{
				OpenIAB.consumeProduct( inventory.GetPurchase( SKU_10000_COINS ) );
			}

			Purchase purchase1 = inventory.GetPurchase( SKU_50000_COINS );
			if(purchase1 != null)
			{
				OpenIAB.consumeProduct( inventory.GetPurchase( SKU_50000_COINS ) );
			}
			
			Purchase purchase2 = inventory.GetPurchase( SKU_100000_COINS );
			if(purchase2 != null)
			{
				OpenIAB.consumeProduct( inventory.GetPurchase( SKU_100000_COINS ) );
			}

			Purchase purchase3 = inventory.GetPurchase( SKU_1000000_COINS );
			if(purchase3 != null)
			{
				OpenIAB.consumeProduct( inventory.GetPurchase( SKU_1000000_COINS ) );
			}

			
		}
	}
	
	void queryInventoryFailedEvent( string error ) {
		Debug.Log( "queryInventoryFailedEvent: " + error );
		
		_label = error;
	}
	
	public void purchaseSucceededEvent( Purchase purchase ) {
		Debug.Log( "purchaseSucceededEvent: " + purchase );
		_label = "PURCHASED:" + purchase;

		switch (purchase.Sku){
		case SKU_10000_COINS:
			// PlayerPrefs.GetInt returns 0 for a missing key, so the first credit starts from
			// zero. Each coin case adds its own fixed amount.
			PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 1000);
			OpenIAB.consumeProduct(purchase);
			break;
			
		case SKU_50000_COINS:
			PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 5000);
			OpenIAB.consumeProduct(purchase);
			break;
			
		case SKU_100000_COINS:
			PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 15000);
			OpenIAB.consumeProduct(purchase);
			break;
		// This SKU is consumed with no change to Coins.
		case SKU_1000000_COINS:
			OpenIAB.consumeProduct(purchase);
			break;
			
		case SKU_PREMIUM_PACK:
			// The premium pack is never consumed, so it stays owned and later inventory queries
			// see it.
			PlayerPrefs.SetInt("ALL", 1);
			PlayerPrefs.Save();
			break;

		case SKU_BUY_PRO:
			PlayerPrefs.SetInt("RemoveAds", 1);

			GameObject.Find("AdMob").GetComponent<GoogleMobileAdsDemoScript>().HideAd();
			break;
			
		default:
			Debug.LogWarning ("Unknown SKU: " + purchase.Sku);
			break;
		}
		
	}
	
	/// <summary>
	/// Only the message is logged, and errorCode is ignored.
	/// </summary>
	void purchaseFailedEvent( int errorCode, string errorMessage ) {
		Debug.Log( "purchaseFailedEvent: " + errorMessage );
		
		_label = "Purchase Failed: " + errorMessage;
	}

	void consumePurchaseSucceededEvent( Purchase purchase ) {
		Debug.Log( "consumePurchaseSucceededEvent: " + purchase );
		_label = "CONSUMED: " + purchase;
	}

	void consumePurchaseFailedEvent( string error ) {
		Debug.Log( "consumePurchaseFailedEvent: " + error );
		_label = "Consume Failed: " + error;
	}
}
