/*
 * A parameterless callback that returns a bool answer.
 */
namespace Flicker
{
	public delegate bool QueryDelegate();
}
