/*
 * Keeps one static instance per type T: it is set in Awake, cleared in OnDestroy, and otherwise
 * searched for in the scene on first read.
 */
using UnityEngine;

public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;
	
	public static T instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = (T)FindObjectOfType(typeof(T));
			}
			return _instance;
		}
	}
	
	public void Awake()
	{
		_instance = this as T;
	}
	
	public void OnDestroy()
	{
		if(_instance == this)
		{
			_instance = null;
		}
	}
}
