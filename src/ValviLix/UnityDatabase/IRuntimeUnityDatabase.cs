/*
 * Contract for reading game data. GetTable returns every record of one type through ITable, and
 * GetRecord fetches a single record by its integer Id. GetTableDirectly returns a concrete
 * ScriptableObjectTable subclass, bypassing the ITable interface.
 */
using ValviLix.UnityDatabase.Records;
using ValviLix.UnityDatabase.Tables;

namespace ValviLix.UnityDatabase
{
	/// <summary>
	/// Record types passed to GetTable or GetRecord must implement IRecord, so each exposes the
	/// integer Id these lookups key on.
	/// </summary>
	public interface IRuntimeUnityDatabase
	{
		/// <summary>
		/// Get all database records by its type
		/// </summary>
		/// <typeparam name="TRecord">Type of the interested record</typeparam>
		ITable<TRecord> GetTable<TRecord>() where TRecord : IRecord;

		/// <summary>
		/// Get a record by its type and Id
		/// </summary>
		/// <typeparam name="TRecord">Type of the interested record</typeparam>
		/// <param name="recordId">Identifier of the interested record</param>
		/// <returns>Record object with the specified Id</returns>
		TRecord GetRecord<TRecord>( int recordId ) where TRecord : IRecord;

		/// <summary>
		/// Get a table directly by its type bypassing abstract interfaces used in GetRecord. 
		/// </summary>
		/// <typeparam name="TTable">Type of table to find</typeparam>
		/// <returns>Instance of TTable type</returns>
		TTable GetTableDirectly<TTable>() where TTable : ScriptableObjectTable;
	}
}
