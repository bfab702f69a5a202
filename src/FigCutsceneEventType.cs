/// <summary>
/// The two kinds of cutscene event, DIALOG and WAIT, in that order.
/// </summary>
public enum FigCutsceneEventType
{
	DIALOG,
	WAIT
}
