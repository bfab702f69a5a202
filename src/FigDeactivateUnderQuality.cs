/*
 * On start, keeps this object active only if the current quality level is at least
 * minQualityLevel.
 */
using UnityEngine;

public class FigDeactivateUnderQuality : MonoBehaviour
{
	public FigQualityLevel minQualityLevel;
	
	// Use this for initialization
	void Start ()
	{
		if(FigQualityManager.instance.currentQuality < minQualityLevel)
		{
			gameObject.SetActive(false);
		}
		else
		{
			gameObject.SetActive(true);
		}
		
	}
}
