/*
 * Base of the game's save stores: subclasses write and read their fields in SaveData and LoadData
 * through the typed helpers, which keep each value in PlayerPrefs under its key.
 */
using UnityEngine;

public class FigSave : MonoBehaviour
{
	public virtual void SaveData()
	{
	}
	
	public virtual void LoadData()
	{
	}
	
	public void Save()
	{
		SaveData();
		PlayerPrefs.Save();
	}
	
	public void Load()
	{
		LoadData();
	}
	
	public void SaveBool(string inKey, bool inValue)
	{
		PlayerPrefs.SetInt(inKey, inValue ? 1 : 0);
	}
	
	public void SaveInt(string inKey, int inValue)
	{
		PlayerPrefs.SetInt(inKey, inValue);
	}
	
	public void SaveFloat(string inKey, float inValue)
	{
		PlayerPrefs.SetFloat(inKey, inValue);
	}
	
	public void SaveString(string inKey, string inValue)
	{
		PlayerPrefs.SetString(inKey, inValue);
	}
	
	public bool LoadBool(string inKey, bool inDefault)
	{
		return PlayerPrefs.GetInt(inKey, inDefault ? 1 : 0) != 0;
	}
	
	public int LoadInt(string inKey, int inDefault)
	{
		return PlayerPrefs.GetInt(inKey, inDefault);
	}
	
	public float LoadFloat(string inKey, float inDefault)
	{
		return PlayerPrefs.GetFloat(inKey, inDefault);
	}
	
	public string LoadString(string inKey, string inDefault)
	{
		return PlayerPrefs.GetString(inKey, inDefault);
	}
}
