/*
 * Serializable record of a position, a direction and a double-precision distance.
 */
using System;
using UnityEngine;
[System.Serializable]
public class Segment
{
    public float xPos;
    public float yPos;
    public float direction;
	public double distance;
}
