/// <summary>
/// Four variable types, Float, Int, String and Bool, with implicit values 0 to 3.
/// </summary>
public enum FigStateVariableType
{
	Float,
	Int,
	String,
	Bool
}
