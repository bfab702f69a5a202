using UnityEngine;

public class SMW_PlayerEMPRing : FigPumpObject 
{
	/// <summary>
	/// Array of sprites
	/// </summary>
	public FigSprite[] sprites;
	/// <summary>
	/// Fade Time
	/// </summary>
	public float fadeTime = 5.0f;
	/// <summary>
	/// Local Fade timer
	/// </summary>
	private float fadeTimer;
	
	/// <summary>
	/// Called when object is created
	/// </summary>
	private void Start()
	{
		// Set It
		fadeTimer = this.fadeTime;
		
		// Register with pump
		PumpRegister( UpdateType.Update, 100 );
	}
	
	/// <summary>
	/// Our pump update
	/// </summary>
	/// <param name="deltaTime">float</param>
	public override void PumpUpdate (float deltaTime)
	{
		// Down time
		fadeTime -= deltaTime;
		
		// Get Percent
		float fadePercent = fadeTime / fadeTimer;
		
		// Loop Through Sprites
		foreach(FigSprite sprite in sprites)
		{
			// shade it
			sprite.color = new Color(fadePercent, fadePercent, fadePercent, 1f);
		}
		
		// Are we faded?
		if(fadeTime <= 0)
		{
			// Destroy it.
			GameObject.Destroy(this.gameObject);
		}
	}
}
