// Stand-in for the store billing plug-in's purchase receipt (none is ever given: the store always answers unpaid).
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
