using UnityEngine;

public class FigDeactivateWhenNotDebug : MonoBehaviour
{	
	// Use this for initialization
	void Start ()
	{
		if(!FigGame.instance.debugMode)
		{
			gameObject.SetActiveRecursively(false);
		}
	}
}
