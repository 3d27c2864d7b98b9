// Stands in for the ADO.NET connector of Libronix.Utility.Data (outside utility library): IConnector over a DbConnection.
using System;
using System.Data;
using System.Data.Common;

namespace Libronix.Utility.Data
{
	/// <summary>
	/// An <see cref="IConnector"/> over one ADO.NET connection; a statement run outside an open scope opens the
	/// connection and leaves it open until the connector is disposed.
	/// </summary>
	internal sealed class DbConnector : IConnector
	{
		public DbConnector(Func<DbConnection> createConnection)
		{
			m_createConnection = createConnection;
		}

		public IDisposable OpenConnection()
		{
			EnsureOpen();
			m_openCount++;
			return Scope.Create(() =>
			{
				m_openCount--;
				if (m_openCount == 0 && m_transaction == null)
					CloseConnection();
			});
		}

		public IDisposable BeginTransaction()
		{
			if (m_transaction != null)
				throw new InvalidOperationException("A transaction is already in progress.");
			EnsureOpen();
			var transaction = m_connection.BeginTransaction();
			m_transaction = transaction;
			return Scope.Create(() =>
			{
				if (m_transaction == transaction)
				{
					m_transaction = null;
					transaction.Rollback();
				}
				transaction.Dispose();
			});
		}

		public void CommitTransaction()
		{
			if (m_transaction == null)
				throw new InvalidOperationException("No transaction is in progress.");
			var transaction = m_transaction;
			m_transaction = null;
			transaction.Commit();
		}

		public int ExecuteNonQuery(string sql, params object[] nameValuePairs)
		{
			using var command = CreateCommand(sql, nameValuePairs);
			return command.ExecuteNonQuery();
		}

		public T ExecuteScalar<T>(string sql, params object[] nameValuePairs)
		{
			using var command = CreateCommand(sql, nameValuePairs);
			return DataValueConverter.Convert<T>(command.ExecuteScalar());
		}

		public IDataReader ExecuteReader(string sql, params object[] nameValuePairs)
		{
			var command = CreateCommand(sql, nameValuePairs);
			return new CommandDataReader(command.ExecuteReader(), command);
		}

		public void Dispose()
		{
			if (m_transaction != null)
			{
				m_transaction.Rollback();
				m_transaction.Dispose();
				m_transaction = null;
			}
			CloseConnection();
		}

		DbCommand CreateCommand(string sql, object[] nameValuePairs)
		{
			EnsureOpen();
			var command = m_connection.CreateCommand();
			command.CommandText = sql;
			command.Transaction = m_transaction;
			if (nameValuePairs != null)
			{
				if (nameValuePairs.Length % 2 != 0)
					throw new ArgumentException("Parameters must come as name/value pairs.", nameof(nameValuePairs));
				for (int index = 0; index < nameValuePairs.Length; index += 2)
				{
					var parameter = command.CreateParameter();
					parameter.ParameterName = "@" + (string) nameValuePairs[index];
					parameter.Value = DataValueConverter.ToParameterValue(nameValuePairs[index + 1]);
					command.Parameters.Add(parameter);
				}
			}
			return command;
		}

		void EnsureOpen()
		{
			if (m_connection == null)
			{
				var connection = m_createConnection();
				if (connection.State != ConnectionState.Open)
					connection.Open();
				m_connection = connection;
			}
		}

		void CloseConnection()
		{
			m_connection?.Dispose();
			m_connection = null;
		}

		readonly Func<DbConnection> m_createConnection;
		DbConnection m_connection;
		DbTransaction m_transaction;
		int m_openCount;
	}
}
