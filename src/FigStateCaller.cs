/// <summary>
/// Groups five delegates: an enter and an exit query, execute, enter and exit.
/// </summary>
public class FigStateCaller
{
	public Delegate_Query enterQuery;
	public Delegate_Query exitQuery;
	public Delegate_Execute execute;
	public Delegate_Enter enter;
	public Delegate_Exit exit;
}
