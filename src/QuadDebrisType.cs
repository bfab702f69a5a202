/*
 * Serializable value ranges and a bundle of per-type debris settings, where each range yields
 * either its fixed start value or a random value between start and end.
 */
using UnityEngine;

[System.Serializable]
public class FloatRange
{
	public float start = 0.0f;
	public float end = 0.0f;
	public bool random = true;
	
	public float Value()
	{
		if(!this.random)
			return this.start;

		// Random.Range on floats includes both ends, so start 1 and end 3 can give any value from
		// 1 to 3.
		return Random.Range(this.start, this.end);
	}
}

[System.Serializable]
public class ColorRange
{
	public bool random = true;
	public Color start = Color.white;
	public Color end = Color.white;
	
	public Color Value()
	{
		if(!this.random)
			return this.start;

		// Random.value lies between 0 and 1, so the result is a random blend between the two
		// colours.
		return Color.Lerp(this.start, this.end, Random.value);
	}
}
	
[System.Serializable]
public class FigQuadDebrisType
{
	public string name;
	
	public ColorRange startColor;
	public FloatRange startScale;
	public FloatRange startVx;
	public FloatRange startVy;
	public FloatRange maxLife;
	public FloatRange sinSwaySpeed;
	public FloatRange sinSwayWidth;

	public bool endScale = false;
	public bool endAlpha = false;
	
	public float spinSpeed = 8.0f;
	
	public float bounciness = 0.3f;
	public float bounceFriction = 0.2f;
	public float lifeAfterBounce = -1f;
	
	public float gravityMax = 9.0f;
	public float gravityAccel = 0.4f;
}
