/// <summary>
/// Pairs a FigStateQueryType with three delegates: query, registerVars and UI.
/// </summary>
public class FigStateQuery
{
	public FigStateQueryType queryType;
	public Delegate_Query query;
	public Delegate_RegisterVars registerVars;
	public Delegate_UI UI;
}
