namespace Flicker
{
	// Condition sockets are followed when their query holds; Enter, Update and Exit sockets run when
	// the state is entered, each frame it stays current, and when it is left.
	public enum FigNodeSMSocketType
	{
		Condition,
		Enter,
		Update,
		Exit
	}
}
