using UnityEngine;

public class SMW_PlayerTailSegment : MonoBehaviour 
{
	/// <summary>
	/// Use this for initialization
	/// </summary>
	void Start () 
	{
	}
	
	/// <summary>
	/// Update is called once per frame
	/// </summary>
	void Update () 
	{
	}
}
