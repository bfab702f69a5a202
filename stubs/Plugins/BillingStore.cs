// Stand-in for the store billing plug-in: always unpaid; a purchase is cancelled and a restore finds no purchases.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class BillingStore
{
	public static event Action restoreTransactionsFinished;
	public static event Action transactionsRestoredEvent;
	public static event Action<Hashtable> purchaseSignatureVerifiedEvent;
	public static event Action<string, float> purchaseSucceededEvent;
	public static event Action<string, string> purchaseCancelledEvent;
	public static event Action<string, string> purchaseRefundedEvent;
	public static event Action itemDataRequestFailedEvent;
	public static event Action purchaseUpdatesRequestFailedEvent;
	public static event Action<List<string>, List<AmazonReceipt>> purchaseUpdatesRequestSuccessfulEvent;

	public static void PurchaseProduct(string sku)
	{
		Debug.Log("BillingStore: purchase " + sku + " not paid");
		// The cancellation comes before PurchaseProduct returns, with an empty reason; a real
		// store answers only after its purchase flow.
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
