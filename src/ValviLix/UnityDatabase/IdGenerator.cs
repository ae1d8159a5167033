/*
 * Defines -1 as the shared marker for an invalid id.
 */
namespace ValviLix.UnityDatabase
{
	public static class IdGenerator
	{
		public const int INVALID_ID = -1;
	}
}
