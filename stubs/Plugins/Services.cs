// Stand-in for the store billing, game-services sign-in and GameAnalytics plug-ins: the store always answers unpaid; sign-in and analytics only print.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class AmazonReceipt
{
	public string sku;

	public AmazonReceipt()
	{
	}

	public AmazonReceipt(string sku)
	{
		this.sku = sku;
	}
}

public static class BillingStore
{
	public static event Action restoreTransactionsFinished;
	public static event Action transactionsRestoredEvent;
	public static event Action<Hashtable> purchaseSignatureVerifiedEvent;
	public static event Action<string, string> purchaseCancelledEvent;
	public static event Action<string, string> purchaseRefundedEvent;
	public static event Action itemDataRequestFailedEvent;
	public static event Action purchaseUpdatesRequestFailedEvent;
	public static event Action<List<string>, List<AmazonReceipt>> purchaseUpdatesRequestSuccessfulEvent;

	public static void PurchaseProduct(string sku)
	{
		Debug.Log("BillingStore: purchase " + sku + " not paid");
		if (purchaseCancelledEvent != null)
			purchaseCancelledEvent(sku, "");
	}

	public static void RestoreTransactions()
	{
		Debug.Log("BillingStore: restore found no purchases");
		if (purchaseUpdatesRequestSuccessfulEvent != null)
			purchaseUpdatesRequestSuccessfulEvent(new List<string>(), new List<AmazonReceipt>());
	}
}

public static class GameServices
{
	public static bool IsSignedIn { get; private set; }

	public static void SignIn(Action<bool> done)
	{
		IsSignedIn = true;
		Debug.Log("GameServices: signed in local player");
		done(true);
	}

	public static void ShowLeaderboard(string boardId)
	{
		Debug.Log("GameServices: show leaderboard " + boardId);
	}

	public static void ShowAchievements()
	{
		Debug.Log("GameServices: show achievements");
	}

	public static void ReportScore(string boardId, long score)
	{
		Debug.Log("GameServices: score " + score + " to " + boardId);
	}

	public static void ReportAchievement(string id, float percent)
	{
		Debug.Log("GameServices: achievement " + id + " " + percent.ToString(CultureInfo.InvariantCulture) + "%");
	}
}

public static class GA
{
	public static readonly GAApi API = new GAApi();

	public class GAApi
	{
		public readonly GADesign Design = new GADesign();
	}

	public class GADesign
	{
		public void NewEvent(string eventName, float value, Vector3 trackPosition)
		{
			Debug.Log("GA event: " + eventName + " " + value.ToString(CultureInfo.InvariantCulture));
		}
	}
}
