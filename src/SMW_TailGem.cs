using UnityEngine;

// A gem on the worm's tail: charged by EMP crystals, overcharged for the beam or the space jump.
public class SMW_TailGem : MonoBehaviour
{
	public bool isCharged;
	public bool isOverCharged;
	public float chargeLevel;
}
