/*
 * The game's platform layer: keeps the best leaderboard scores, achievement percents and DLC
 * unlocks, writing them to PlayerPrefs on Save, and passes sign-in, boards, purchases and
 * restores on to the game-service and store plug-ins.
 */
using UnityEngine;
using System.Collections.Generic;

public class FigSync : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; OnDestroy clears it only while it still points to this object, so destroying
	/// an older FigSync leaves a newer one's reference in place.
	/// </summary>
	public static FigSync instance;
	
	public static event System.Action gameServiceLoggedIn;
	
	public FigSyncService currentService = FigSyncService.None;
	
	public FigSyncDLCItem[] dlcItems = new FigSyncDLCItem[]
	{
		new FigSyncDLCItem { name = "smw_mechawojira", appleID = "com.torsavia.megaworm.mechawojira" },
		new FigSyncDLCItem { name = "smw_unlockfullgame", appleID = "smw_unlockfullgame" },
		new FigSyncDLCItem { name = "smwxmas2_unlockfullgame", appleID = "smwxmas2_unlockfullgame" }
	};
	
	/// <summary>
	/// These caches fill lazily: a name gets an entry only when it is read or set here, and only
	/// the entries present are written by Save or reported by Sync.
	/// </summary>
	Dictionary<string, int> leaderboardScores = new Dictionary<string, int>();
	Dictionary<string, float> achievementPercents = new Dictionary<string, float>();
	
	public void Awake()
	{
		instance = this;
		foreach(FigSyncDLCItem item in dlcItems)
		{
			// A missing key reads as 0, so an item that was never saved starts unpurchased.
			item.purchased = PlayerPrefs.GetInt("DLC_" + item.appleID, 0) != 0;
		}
		BillingStore.purchaseSucceededEvent += PurchaseSucceeded;
	}
	
	public void OnDestroy()
	{
		// Pairs with the subscription in Awake, so a destroyed FigSync no longer receives
		// purchases.
		BillingStore.purchaseSucceededEvent -= PurchaseSucceeded;
		if(instance == this)
		{
			instance = null;
		}
	}
	
	public void Save()
	{
		foreach(KeyValuePair<string, int> entry in leaderboardScores)
		{
			PlayerPrefs.SetInt("Leaderboard_" + entry.Key, entry.Value);
		}
		foreach(KeyValuePair<string, float> entry in achievementPercents)
		{
			PlayerPrefs.SetFloat("Achievement_" + entry.Key, entry.Value);
		}
		foreach(FigSyncDLCItem item in dlcItems)
		{
			PlayerPrefs.SetInt("DLC_" + item.appleID, item.purchased ? 1 : 0);
		}
		PlayerPrefs.Save();
	}
	
	public void Sync()
	{
		// When not signed in nothing is reported, but the cached values stay and go out on a later
		// call.
		if(!IsGameServicesAuthorized())
		{
			return;
		}
		foreach(KeyValuePair<string, int> entry in leaderboardScores)
		{
			GameServices.ReportScore(entry.Key, entry.Value);
		}
		foreach(KeyValuePair<string, float> entry in achievementPercents)
		{
			GameServices.ReportAchievement(entry.Key, entry.Value);
		}
	}
	
	public int GetLeadboardScoreWithName(string inName)
	{
		if(!leaderboardScores.ContainsKey(inName))
		{
			leaderboardScores[inName] = PlayerPrefs.GetInt("Leaderboard_" + inName, 0);
		}
		return leaderboardScores[inName];
	}
	
	public void SetLeaderboardScoreWithName(string inName, int inScore)
	{
		// Only a higher score is kept: with 500 stored, 300 leaves 500 and 800 stores 800; for an
		// unseen name the saved value, default 0, is loaded first.
		if(inScore > GetLeadboardScoreWithName(inName))
		{
			leaderboardScores[inName] = inScore;
		}
	}
	
	public void SetAchievementPercentWithName(string inName, float inPercent, bool inAdd)
	{
		if(inAdd)
		{
			if(!achievementPercents.ContainsKey(inName))
			{
				achievementPercents[inName] = PlayerPrefs.GetFloat("Achievement_" + inName, 0);
			}
			// Adds to the cached or saved value: 40 plus 30 gives 70, and 40 plus 80 gives 120,
			// which is capped at 100 below; without inAdd the new value replaces the old one,
			// still capped.
			inPercent += achievementPercents[inName];
		}
		achievementPercents[inName] = Mathf.Min(inPercent, 100f);
	}
	
	public void GameSocialInit(int inService, string inKey)
	{
		LoginToGameServices();
	}
	
	public void LoginToGameServices()
	{
		GameServices.SignIn(SignedIn);
	}
	
	void SignedIn(bool inSuccess)
	{
		if(inSuccess && gameServiceLoggedIn != null)
		{
			gameServiceLoggedIn();
		}
	}
	
	public bool IsGameServicesAuthorized()
	{
		return GameServices.IsSignedIn;
	}
	
	public void ShowAchievementBoard()
	{
		GameServices.ShowAchievements();
	}
	
	public void ShowLeaderboard()
	{
		GameServices.ShowLeaderboard(string.Empty);
	}
	
	public void ShowLeaderboardWithName(string inName)
	{
		GameServices.ShowLeaderboard(inName);
	}
	
	public FigSyncDLCItem GetDLCItemWithAppleID(string inID)
	{
		foreach(FigSyncDLCItem item in dlcItems)
		{
			if(item.appleID == inID)
			{
				return item;
			}
		}
		// An unknown ID gets a fresh, unlisted item, so callers such as IsItemUnlockedWithID read
		// false instead of meeting null.
		return new FigSyncDLCItem();
	}
	
	public bool IsItemUnlockedWithID(string inID)
	{
		return GetDLCItemWithAppleID(inID).purchased;
	}
	
	public void PurchaseDLCWithName(string inName)
	{
		foreach(FigSyncDLCItem item in dlcItems)
		{
			// Every item with a matching name is requested; the loop does not stop at the first
			// match.
			if(item.name == inName)
			{
				BillingStore.PurchaseProduct(item.appleID);
			}
		}
	}
	
	void PurchaseSucceeded(string inID, float inPrice)
	{
		FigSyncDLCItem item = GetDLCItemWithAppleID(inID);
		item.purchased = true;
		// Saves at once so the unlock persists, then tells every FigMenu, hidden ones included,
		// the item's name.
		Save();
		foreach(FigMenu menu in Resources.FindObjectsOfTypeAll(typeof(FigMenu)))
		{
			menu.ProductPurchased(item.name, inPrice);
		}
	}
	
	public void RestorePurchases()
	{
		BillingStore.RestoreTransactions();
	}
}
