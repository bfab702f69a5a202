/// <summary>
/// Kinds of save entry value: Bool, String, Float, Int, Long and Color.
/// </summary>
public enum FigSaveEntryType
{
	Bool,
	String,
	Float,
	Int,
	Long,
	Color
}
