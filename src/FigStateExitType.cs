/// <summary>
/// Three exit modes, QUERY, DELAY and NEVER, with implicit values 0 to 2.
/// </summary>
public enum FigStateExitType
{
	QUERY,
	DELAY,
	NEVER
}
