/// <summary>
/// Three actor bases with explicit values: Human is 0, Animal is 1 and Vehicle is 2.
/// </summary>
public enum SMW_ActorBaseType
{
	Human = 0,
	Animal = 1,
	Vehicle = 2
}
