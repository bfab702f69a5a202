/// <summary>
/// The game services FigSync can name; currentService starts at None, which is 0.
/// </summary>
public enum FigSyncService
{
	None,
	GooglePlay
}
