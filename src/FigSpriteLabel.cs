using UnityEngine;

// Keeps a text label's text and colours; nothing is drawn.
public class FigSpriteLabel : MonoBehaviour
{
	public string text = string.Empty;
	public Color color = Color.white;
	public Color color2 = Color.white;
	public Color shadowColor = new Color(0, 0, 0, 1);
}
