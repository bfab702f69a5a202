// Stand-in for the GameAnalytics plug-in: design events only print.
using System;
using System.Globalization;
using UnityEngine;

public static class GA
{
	public static readonly GAApi API = new GAApi();

	public class GAApi
	{
		public readonly GADesign Design = new GADesign();
	}

	public class GADesign
	{
		public void NewEvent(string eventName, float value, Vector3 trackPosition)
		{
			Debug.Log("GA event: " + eventName + " " + value.ToString(CultureInfo.InvariantCulture));
		}
	}
}
