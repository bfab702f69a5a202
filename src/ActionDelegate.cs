/*
 * Parameterless callback in the Flicker namespace, with no arguments and no result.
 */
namespace Flicker
{
	public delegate void ActionDelegate();
}
