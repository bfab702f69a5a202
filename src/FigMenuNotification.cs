/// <summary>
/// A FigMenu that adds nothing, so it shows, hides and routes button IDs just as FigMenu does.
/// </summary>
public class FigMenuNotification : FigMenu
{
}
