/// <summary>
/// Three action types, Enter, Exit and Update, with implicit values 0 to 2.
/// </summary>
public enum FigStateActionType
{
	Enter,
	Exit,
	Update
}
