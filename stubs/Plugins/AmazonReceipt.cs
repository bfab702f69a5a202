// Stand-in for the store billing, game-services sign-in and GameAnalytics plug-ins: the store always answers unpaid; sign-in and analytics only print.
using System;
using UnityEngine;

public class AmazonReceipt
{
	public string sku;

	public AmazonReceipt(string sku)
	{
		this.sku = sku;
	}
}
