/*
 * Gives every database record an integer Id for table lookups.
 */
namespace ValviLix.UnityDatabase.Records
{
	public interface IRecord
	{
		int Id { get; }
	}
}
