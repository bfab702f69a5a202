/// <summary>
/// Pairs a FigStateActionType with three delegates: action, registerVars and UI.
/// </summary>
public class FigStateAction
{
	public FigStateActionType actionType;
	public Delegate_Action action;
	public Delegate_RegisterVars registerVars;
	public Delegate_UI UI;
}
