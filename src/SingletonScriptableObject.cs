using UnityEngine;

// Make this class extendable so that class "variable" singletons can be created

public class SingletonScriptableObject<T> : ScriptableObject where T : ScriptableObject
{
	public static T instance  
	{ 
		get 
		{
			return GetInstance();
		} 
	}

	private static T s_Instance;

	private static bool inited=false;
	private static T GetInstance()
	{		
		return s_Instance;			
	}
		
	public void SaveInstanceData()
	{
		#if UNITY_EDITOR
		if(s_Instance != null)
			UnityEditor.EditorUtility.SetDirty(s_Instance);
		else
			Debug.LogWarning("Could not save data, CreateSingletonInstance has not been called.");
		#endif
	}
		
	private static string GeneratePath()
	{
		// returns a path for the ScriptableObject, always in the root of the game's Assets folder
		return "Assets/Singleton " + typeof(T).ToString() + ".asset";		
	}
}
