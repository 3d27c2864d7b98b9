// Stand-in for Torbevex.Data's DbConnectorCommand (outside data-access library): runs one SQL text and maps its rows.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Torbevex.Data
{
	public sealed class DbConnectorCommand
	{
		internal DbConnectorCommand(DbConnector connector, string sql, DbParameters parameters)
		{
			m_connector = connector;
			m_sql = sql;
			m_parameters = parameters;
		}

		/// <summary>
		/// Marks the command's SQL as worth keeping prepared; the SQLite provider already caches
		/// prepared statements per connection, so the command is returned as is.
		/// </summary>
		public DbConnectorCommand Cache() => this;

		/// <summary>
		/// Runs every statement and returns the number of rows changed.
		/// </summary>
		public int Execute()
		{
			using var command = m_connector.CreateCommand(m_sql, m_parameters);
			return command.ExecuteNonQuery();
		}

		public IReadOnlyList<T> Query<T>() => Enumerate<T>().ToList();

		public T QueryFirst<T>()
		{
			foreach (var item in Enumerate<T>())
				return item;
			throw new InvalidOperationException("The query returned no rows.");
		}

		public T QueryFirstOrDefault<T>()
		{
			foreach (var item in Enumerate<T>())
				return item;
			return default;
		}

		/// <summary>
		/// Deferred: the command runs when the result is iterated, and the reader stays open until the
		/// iteration ends.
		/// </summary>
		public IEnumerable<T> Enumerate<T>()
		{
			using var command = m_connector.CreateCommand(m_sql, m_parameters);
			using var reader = command.ExecuteReader();
			var mapper = DbRecordMapper.Create<T>(reader);
			while (reader.Read())
				yield return mapper(reader);
		}

		private readonly DbConnector m_connector;
		private readonly string m_sql;
		private readonly DbParameters m_parameters;
	}
}
