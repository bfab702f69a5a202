/// <summary>
/// Three enter modes, QUERY, RUNONCE and ALWAYS, with implicit values 0 to 2.
/// </summary>
public enum FigStateEnterType
{
	QUERY,
	RUNONCE,
	ALWAYS
}
