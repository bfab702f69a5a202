// Mirrors FigQualityLevel, so a quality level casts straight across.
public enum SMW_GraphicsQuality
{
	Low = 0,
	Medium = 1,
	High = 2,
	Ultra = 3
}
