/// <summary>
/// Logging mode: NONE, RECORD or PLAYBACK, in that order from zero.
/// </summary>
public enum FigLogMode
{
	NONE,
	RECORD,
	PLAYBACK
}
