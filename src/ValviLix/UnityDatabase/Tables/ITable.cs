/*
 * Read access to one table of records of a single type, keyed by the integer Id from IRecord. A
 * caller can fetch one record, step to the record after a given Id, or enumerate all of them.
 */
using System.Collections.Generic;
using ValviLix.UnityDatabase.Records;

namespace ValviLix.UnityDatabase.Tables
{
	public interface ITable<TRecord> where TRecord : IRecord
	{
		/// <summary>
		/// Get a record by its Id
		/// </summary>
		/// <param name="id">Identifier of the interested record</param>
		/// <returns>Record object with the specified Id</returns>
		TRecord GetRecord( int id );

		/// <summary>
		/// Get next record which goes after record with specified id
		/// </summary>
		/// <param name="id">Id of the current record</param>
		TRecord NextRecord( int id );

		/// <summary>
		/// Enumerates through all records in the table
		/// </summary>
		IEnumerable<TRecord> Records { get; }
	}
}
