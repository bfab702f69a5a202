/// <summary>
/// Two query types held in FigStateQuery.queryType: Enter is 0 and Exit is 1.
/// </summary>
public enum FigStateQueryType
{
	Enter,
	Exit
}
