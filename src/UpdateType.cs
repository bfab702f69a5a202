/// <summary>
/// Names four update kinds, each pinned to a fixed integer from zero to three.
/// </summary>
public enum UpdateType
{
	LateUpdate = 0,
	Update = 1,
	FixedUpdate = 2,
	Reflection = 3
}
