// Stand-in for Torbevex.Data's DbConnector (outside data-access library): one open database connection
// with commands, an optional transaction and row mapping, over Microsoft.Data.Sqlite (or any ADO.NET connection).
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Torbevex.Data
{
	public sealed class DbConnector : IDisposable
	{
		/// <summary>
		/// Wraps a connection, opening it if it is closed; the connector owns it from then on.
		/// </summary>
		public DbConnector(DbConnection connection)
		{
			m_connection = connection ?? throw new ArgumentNullException(nameof(connection));
			if (m_connection.State != ConnectionState.Open)
				m_connection.Open();
		}

		/// <summary>
		/// The active transaction, or null when none.
		/// </summary>
		public IDbTransaction Transaction => m_transaction;

		public DbConnectorCommand Command(string sql, params (string Name, object Value)[] parameters) =>
			new DbConnectorCommand(this, sql, DbParameters.Create(parameters));

		public DbConnectorCommand Command(string sql, DbParameters parameters) =>
			new DbConnectorCommand(this, sql, parameters ?? DbParameters.Empty);

		/// <summary>
		/// Begins a transaction; disposing the result without CommitTransaction rolls it back.
		/// </summary>
		public IDisposable BeginTransaction()
		{
			if (m_transaction != null)
				throw new InvalidOperationException("A transaction is already active.");
			m_transaction = m_connection.BeginTransaction();
			return new TransactionScope(this, m_transaction);
		}

		public void CommitTransaction()
		{
			if (m_transaction == null)
				throw new InvalidOperationException("No transaction is active.");
			m_transaction.Commit();
			m_transaction.Dispose();
			m_transaction = null;
		}

		public void Dispose()
		{
			if (m_transaction != null)
			{
				m_transaction.Dispose();
				m_transaction = null;
			}
			m_connection.Dispose();
		}

		internal DbCommand CreateCommand(string sql, DbParameters parameters)
		{
			var command = m_connection.CreateCommand();
			command.CommandText = sql;
			command.Transaction = m_transaction;
			foreach (var (name, value) in parameters.Items)
			{
				var parameter = command.CreateParameter();
				parameter.ParameterName = name.StartsWith("@", StringComparison.Ordinal) ? name : "@" + name;
				parameter.Value = ToDbValue(value);
				command.Parameters.Add(parameter);
			}
			return command;
		}

		private static object ToDbValue(object value)
		{
			if (value is null)
				return DBNull.Value;
			if (value is Enum)
				return Convert.ToInt64(value);
			if (value is bool b)
				return b ? 1L : 0L;
			return value;
		}

		private sealed class TransactionScope : IDisposable
		{
			public TransactionScope(DbConnector connector, DbTransaction transaction)
			{
				m_connector = connector;
				m_transaction = transaction;
			}

			public void Dispose()
			{
				// still active: it was never committed, so roll it back
				if (m_connector.m_transaction == m_transaction)
				{
					m_transaction.Rollback();
					m_transaction.Dispose();
					m_connector.m_transaction = null;
				}
			}

			private readonly DbConnector m_connector;
			private readonly DbTransaction m_transaction;
		}

		private readonly DbConnection m_connection;
		private DbTransaction m_transaction;
	}
}
