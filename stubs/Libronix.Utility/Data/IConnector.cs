// Stands in for Libronix.Utility.Data.IConnector (outside utility library): SQL access to one database.
using System;
using System.Data;

namespace Libronix.Utility.Data
{
	/// <summary>
	/// Runs SQL on one database. Parameters are given as name/value pairs ("Name", value, ...) and are
	/// referred to in the SQL as @Name.
	/// </summary>
	public interface IConnector : IDisposable
	{
		/// <summary>
		/// Keeps the connection open until the result is disposed (scopes may nest).
		/// </summary>
		IDisposable OpenConnection();

		/// <summary>
		/// Starts a transaction; disposing the result without <see cref="CommitTransaction"/> rolls it back.
		/// </summary>
		IDisposable BeginTransaction();

		void CommitTransaction();

		int ExecuteNonQuery(string sql, params object[] nameValuePairs);

		/// <summary>
		/// The first column of the first row converted to T, or default(T) for no row or a null value.
		/// </summary>
		T ExecuteScalar<T>(string sql, params object[] nameValuePairs);

		IDataReader ExecuteReader(string sql, params object[] nameValuePairs);
	}
}
