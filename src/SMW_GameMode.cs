/// <summary>
/// Adventure and Classic share the value 0, so they compare equal; TimeAttack is 1.
/// </summary>
public enum SMW_GameMode
{
	Adventure = 0,
	Classic = 0,
	TimeAttack = 1
}
