/// <summary>
/// Button kinds: Slider and Carousel rows shift with MenuLeft and MenuRight in FigMenu.
/// </summary>
public enum FigButtonType
{
	Button,
	Slider,
	Carousel,
	List
}
