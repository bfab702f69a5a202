/// <summary>
/// Three state kinds, NORMAL, INJECT and PASSTHROUGH, with implicit values 0 to 2.
/// </summary>
public enum FigStateType
{
	NORMAL,
	INJECT,
	PASSTHROUGH
}
