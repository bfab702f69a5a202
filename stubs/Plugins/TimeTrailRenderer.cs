// Stand-in for the third-party trail renderer script that draws the worm's tunnel behind it: draws nothing.
using UnityEngine;

public class TimeTrailRenderer : MonoBehaviour
{
	public bool emit;
	public float fullScale;

	public void AddFlatPoint(bool inLeavingGround)
	{
	}
}
