using UnityEngine;
using System.Collections;

public class SMW_PluginManager : MonoBehaviour 
{
	/// <summary>
	/// STATIC REF
	/// </summary>
	public static SMW_PluginManager instance;
	/// <summary>
	/// Is the game service active
	/// </summary>
	public bool isGameServicesActive;
	public bool analytics;
	public string androidPublicKeyMain;
	public string androidPublicKeyXmas2;
	public string androidPublicKeySaga;
	// Plugin objects
	public GameObject gameAnalyticsObject;
	public GameObject ouyaObject;
	public GameObject storeKitObject;
	public GameObject loadingScreen;
	public FigMenuNotification notificationMenu;
	
	/// <summary>
	/// Called when object pops into existance
	/// </summary>
	void OnEnable()
	{
		FigSync.gameServiceLoggedIn += gameServiceLoggedIn;
		BillingStore.restoreTransactionsFinished += restoreTransactionsFinished;
		BillingStore.transactionsRestoredEvent += transactionsRestoredEvent;
		BillingStore.purchaseSignatureVerifiedEvent += purchaseSignatureVerifiedEvent;
		BillingStore.purchaseCancelledEvent += purchaseCancelledEvent;
		BillingStore.purchaseRefundedEvent += purchaseRefundedEvent;
		BillingStore.itemDataRequestFailedEvent += itemDataRequestFailedEvent;
		BillingStore.purchaseUpdatesRequestFailedEvent += purchaseUpdatesRequestFailedEvent;
		BillingStore.purchaseUpdatesRequestSuccessfulEvent += purchaseUpdatesRequestSuccessfulEvent;
	}
	
	/// <summary>
	/// Called when object is removed from existance
	/// </summary>
	void OnDisable()
	{
		// Set instance as null
		instance = null;
		
		// Un Register
		FigSync.gameServiceLoggedIn -= gameServiceLoggedIn;
		BillingStore.restoreTransactionsFinished -= restoreTransactionsFinished;
		BillingStore.transactionsRestoredEvent -= transactionsRestoredEvent;
		BillingStore.purchaseSignatureVerifiedEvent -= purchaseSignatureVerifiedEvent;
		BillingStore.purchaseCancelledEvent -= purchaseCancelledEvent;
		BillingStore.purchaseRefundedEvent -= purchaseRefundedEvent;
		BillingStore.itemDataRequestFailedEvent -= itemDataRequestFailedEvent;
		BillingStore.purchaseUpdatesRequestFailedEvent -= purchaseUpdatesRequestFailedEvent;
		BillingStore.purchaseUpdatesRequestSuccessfulEvent -= purchaseUpdatesRequestSuccessfulEvent;
	}
	
	/// <summary>
	/// For Pump instantiating
	/// </summary>
	public void Awake()
	{
		// Keep ref
		instance = this;
		
		// Should we turn on GameAnalytics
		if(analytics)
		{
			// Turn it on
			gameAnalyticsObject.SetActive(true);
		}
		else
		{
			// Turn it off.
			gameAnalyticsObject.SetActive(false);
		}
		
		// Turn these off
		ouyaObject.SetActive(false);
	}
	
	/// <summary>
	/// Clean refs
	/// </summary>
	public void OnDestroy()
	{
		// Set instance as null
		instance = null;
	}
	
	/// <summary>
	/// Called when object is created.
	/// </summary>
	void Start () 
	{
		if(loadingScreen != null)
		{
			loadingScreen.SetActive(false);
		}
		
      		if (!SMW_DataManager.instance.isDemoMode && FigSync.instance.currentService != FigSyncService.GooglePlay)
      		{
			FigSync.instance.GameSocialInit(0, string.Empty);
      		}
	}

	/// <summary>
	/// Called when the game is authenicated with Game Service
	/// </summary>
	void gameServiceLoggedIn( )
	{
		// Check auth
		IsGameServiceAuthenicated();
	}
	
	/// <summary>
	/// iAP Event, self explanatory
	/// </summary>
	void restoreTransactionsFinished()
	{
		// YAY!
		Debug.Log("Restored: Mecha Wojira!");
		
		// Get DLC
		FigSyncDLCItem _dlcItem = null;
				
		// Get DLC.
		_dlcItem = FigSync.instance.GetDLCItemWithAppleID("com.torsavia.megaworm.mechawojira");
				
		// Worky Time
		_dlcItem.purchased = true;
		FigSync.instance.Save();
		// OKAY IT WORKED RELOAD SCENE
		FigGame.paused = false;
		
		// Reload Scene
		Application.LoadLevel("SMW_Menu");
	}	
	
	/// <summary>
	/// iAP Restore, self explanatory.
	/// </summary>
	void transactionsRestoredEvent()
	{
		// YAY!
		Debug.Log("Restored: Mecha Wojira!");
		
		// Get DLC
		FigSyncDLCItem _dlcItem = null;
				
		// Get DLC.
		_dlcItem = FigSync.instance.GetDLCItemWithAppleID("com.torsavia.megaworm.mechawojira");
				
		// Worky Time
		_dlcItem.purchased = true;
		FigSync.instance.Save();
		// OKAY IT WORKED RELOAD SCENE
		FigGame.paused = false;
		
		// Reload Scene
		Application.LoadLevel("SMW_Menu");
	}
	
	// iAP Listeners below
	void purchaseSignatureVerifiedEvent(Hashtable payload) 
	{
		// Get String of Array
		string signedData = payload["signedData"].ToString();
	}
		
	/// <summary>
	/// iAP No buy
	/// </summary>
	/// <param name="productId">string</param>
	/// <param name="developerPayload">string</param>
	void purchaseCancelledEvent(string productId, string developerPayload)
	{
		// Get DLC
		FigSyncDLCItem _dlcItem = FigSync.instance.GetDLCItemWithAppleID(productId);
		// Yup
		if(_dlcItem.appleID != null)
		{
			// Check name with two to unlock full game
			if(_dlcItem.appleID == "smwxmas2_unlockfullgame" || 
			   _dlcItem.appleID == "smw_unlockfullgame" )
			{
				Debug.Log("IABAndroid: iAP Failed: " + _dlcItem.appleID);
				// we fucked up
				SMW_DataManager.instance.level = 1;
		   		SMW_DataManager.instance.isDemoMode = true;
		   		SMW_DataManager.instance.Save();
		   		// Reload scene
				Application.LoadLevel("SMW_Menu");
			}
			// Mecha Wojira
			else if(_dlcItem.appleID == "com.torsavia.megaworm.mechawojira")
			{
				Debug.Log("IABAndroid: iAP Failed: " + _dlcItem.appleID);
				// Worky Time
				_dlcItem.purchased = false;
				FigSync.instance.Save();
			}
		}
	}

	/// <summary>
	/// iAP Unbuy
	/// </summary>
	/// <param name="productId">string</param>
	/// <param name="developerPayload">string</param>
	void purchaseRefundedEvent(string productId, string developerPayload)
	{
		// Get DLC
		FigSyncDLCItem _dlcItem = FigSync.instance.GetDLCItemWithAppleID(productId);
		// Yup
		if(_dlcItem.appleID != null)
		{
			// Check name with two to unlock full game
			if(_dlcItem.appleID == "smwxmas2_unlockfullgame" || 
			   _dlcItem.appleID == "smw_unlockfullgame" )
			{
				Debug.Log("IABAndroid: iAP Refunded: " + _dlcItem.appleID);
				// we fucked up
				SMW_DataManager.instance.level = 1;
		   		SMW_DataManager.instance.isDemoMode = true;
		   		SMW_DataManager.instance.Save();
		   		// Unpause input
				FigInputManager.instance.pauseInput = false;
			}
			// Mecha Wojira
			else if(_dlcItem.appleID == "com.torsavia.megaworm.mechawojira")
			{
				Debug.Log("IABAndroid: iAP Refunded: " + _dlcItem.appleID);
				// Worky Time
				_dlcItem.purchased = false;
				FigSync.instance.Save();
			}
		}
	}

	/// <summary>
	/// iAP other shit.
	/// </summary>
	void itemDataRequestFailedEvent()
	{
		// Debug It.
		Debug.Log("AMAZON BILLING: COULD NOT VERIFY iAP LIST!");
	}
	
	void purchaseUpdatesRequestFailedEvent()
	{
		// Debug It.
		Debug.Log("AMAZON BILLING: COULD NOT VERIFY iAP PURCHASE!");
	}

	void purchaseUpdatesRequestSuccessfulEvent(System.Collections.Generic.List<string> revokedSkus, System.Collections.Generic.List<AmazonReceipt> receipts)
	{	
		Debug.Log("purchaseUpdatesRequestSuccessfulEvent. revoked skus: " + revokedSkus.Count);

		// Loop through skus
		foreach(var receipt in receipts)
		{
			// Get DLC
			FigSyncDLCItem _dlcItem = null;
			
			// Get DLC.
			_dlcItem = FigSync.instance.GetDLCItemWithAppleID(receipt.sku);
			// Yup
			if(_dlcItem.appleID != null)
			{
				Debug.Log("AMAZON: Found DLC with name " + _dlcItem.appleID);
				
				// Check name with two to unlock full game
				if(_dlcItem.appleID == "smwxmas2_unlockfullgame" || 
				   _dlcItem.appleID == "smw_unlockfullgame" )
				{
					Debug.Log("AMAZON: Restoring purchase: " + _dlcItem.appleID);
					SMW_DataManager.instance.isDemoMode = false;
		   			SMW_DataManager.instance.Save();
		   			FigInputManager.instance.pauseInput = false;
				}
				// Mecha Wojira
				else if (_dlcItem.appleID == "com.torsavia.megaworm.mechawojira")
				{
					Debug.Log("AMAZON: Restoring purchase: " + _dlcItem.appleID);				
					// Worky Time
					_dlcItem.purchased = true;
					FigSync.instance.Save();
				}
				else
				{
					Debug.Log("AMAZON: Did not find purchase: " + _dlcItem.appleID);				
					// we fucked up
					SMW_DataManager.instance.level = 1;
		   			SMW_DataManager.instance.isDemoMode = true;
		   			SMW_DataManager.instance.Save();
		   			FigInputManager.instance.pauseInput = false;
				}
			}
		}
	}

	/// <summary>
	/// Check for class methods for game service auth
	/// </summary>
	/// <returns>bool</returns>
	public bool IsGameServiceAuthenicated()
	{
		// Set it
		instance.isGameServicesActive = FigSync.instance.IsGameServicesAuthorized();
		return instance.isGameServicesActive;
	}
}
