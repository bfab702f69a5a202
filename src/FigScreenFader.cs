using UnityEngine;

// A full-screen fade; nothing is drawn. alpha moves to 1 after FadeIn and to 0 after FadeOut, over fadeTime seconds.
public class FigScreenFader : MonoBehaviour
{
	public float fadeTime = 0.5f;
	public float alpha;
	
	float targetAlpha;
	
	public void FadeIn()
	{
		targetAlpha = 1f;
	}
	
	public void FadeOut()
	{
		targetAlpha = 0f;
	}
	
	public void Update()
	{
		float step = (fadeTime > 0) ? Time.deltaTime / fadeTime : 1f;
		
		if(alpha < targetAlpha)
			alpha = Mathf.Min(alpha + step, targetAlpha);
		else if(alpha > targetAlpha)
			alpha = Mathf.Max(alpha - step, targetAlpha);
	}
}
