/*
 * Plain serializable data for store items, each with price, purchase and active flags, grouped
 * into named categories.
 */
using UnityEngine;
using System;

[Serializable]
public class FigStoreItem
{
	public bool purchased;
	public string storeID;
	public float price;
	public string name;
	public string description;
	public bool isActive;
	public FigSprite sprite;
	public FigMenu updateMenu;
}

[Serializable]
public class FigStoreCatergory
{
	public string name;
	public FigStoreItem[] StoreItems;
}
