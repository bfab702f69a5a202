/*
 * Project settings asset holding the product name, bundle identifier, iPhone icons and a list of
 * named defines, each with an enabled flag.
 */
using UnityEngine;

[System.Serializable]
public class FigProjectSetDefineItem
{
	public string	defineName = string.Empty;
	public bool		enabled = true;
}

[System.Serializable]
public class FigProjectSet : ScriptableObject
{
	 public string							productName;
	 public string							bundleIdentifier;
	 public Texture2D[] 					iphoneIcons;

	public FigProjectSetDefineItem[] defines;
}
