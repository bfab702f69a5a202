/*
 * Moves a text label steadily up in y while fading its alpha from 1 to 0 over fadeTime seconds,
 * then destroys the object. It registers for pump updates in Start and works from the pumped
 * deltaTime; with fadeTime 2, alpha is 0.5 after one second.
 */
using System;
using UnityEngine;

[Serializable]
public class SMW_FloatingText : FigPumpObject
{
    public FigSpriteLabel label;

    public float fadeTime = 2f;
    float fadeTimer;
    public float floatSpeed = 5f;
    float cAlpha = 1f;

	void Start ()
    {
        PumpRegister(UpdateType.Update);
        fadeTimer = fadeTime;
	}
	
	override public void PumpUpdate(float deltaTime)
    {
        base.PumpUpdate(deltaTime);
        label.color = new Color(label.color.r, label.color.g, label.color.b, fadeTimer / fadeTime);
        transform.position = new Vector3(
            transform.position.x,
            transform.position.y + (floatSpeed * deltaTime),
            transform.position.z);

        fadeTimer -= deltaTime;
        if (fadeTimer <= 0)
        {
            Destroy(gameObject);
        }
	}
}
