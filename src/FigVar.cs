using UnityEngine;

// A named value of one of the types an actor's variables declare: (F)loat, (I)nt, (B)ool, (S)tring or (P)refab.
[System.Serializable]
public class FigVar
{
	public string name = string.Empty;
	
	public float floatValue;
	public int intValue;
	public bool boolValue;
	public string stringValue = string.Empty;
	public GameObject prefabValue;
	
	public float Float()
	{
		return floatValue;
	}
	
	public int Int()
	{
		return intValue;
	}
	
	public bool Bool()
	{
		return boolValue;
	}
	
	public string String()
	{
		return stringValue;
	}
	
	public GameObject Prefab()
	{
		return prefabValue;
	}
	
	public void Set(int inInt)
	{
		intValue = inInt;
	}
	
	public void Set(bool inBool)
	{
		boolValue = inBool;
	}
}
