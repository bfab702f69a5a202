// One row of a menu's keyboard navigation: the row's button and, when the row has several, the buttons across it.
[System.Serializable]
public class FigMenuHighlight
{
	public FigButton button;
	public FigButton[] horizButtons;
}
