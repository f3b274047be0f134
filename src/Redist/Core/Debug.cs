/*
 * Declares an empty static Debug class in Redist.Core; it has no members.
 */
namespace Redist.Core
{
	public static class Debug
	{
	}
}
