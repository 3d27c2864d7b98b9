/*
 * Wraps DbConnector.Command so callers can run SQL with named parameters, given as (Name, Value)
 * tuples, in a single call. Every operation here (Execute, Query, QueryFirst, QueryFirstOrDefault,
 * Enumerate) comes in two forms. One calls Cache() on the built command before running it, and the
 * NoCache form runs the command exactly as built. Tuple arrays go straight to Command, while
 * IEnumerable sequences are first converted by DbParameters.Create.
 */
using System.Collections.Generic;
using Torbevex.Data;

namespace Torbevex.NotesApi.ClientData
{
	internal static class DbConnectorExtensions
	{
		/// <summary>
		/// The params array lets a statement with no parameters be called with just the SQL; the
		/// result is whatever the command's Execute returns.
		/// </summary>
		public static int Execute(this DbConnector connector, string sql, params (string Name, object Value)[] parameters)
		{
			return connector.Command(sql, parameters).Cache().Execute();
		}

		/// <summary>
		/// An IEnumerable cannot bind to a params array, so these overloads convert the sequence
		/// with DbParameters.Create before handing it to Command.
		/// </summary>
		public static int ExecuteNoCache(this DbConnector connector, string sql, IEnumerable<(string Name, object Value)> parameters)
		{
			return connector.Command(sql, DbParameters.Create(parameters)).Execute();
		}

		public static int ExecuteNoCache(this DbConnector connector, string sql, params (string Name, object Value)[] parameters)
		{
			return connector.Command(sql, parameters).Execute();
		}

		public static IReadOnlyList<T> Query<T>(this DbConnector connector, string sql, params (string Name, object Value)[] parameters)
		{
			return connector.Command(sql, parameters).Cache().Query<T>();
		}

		public static IReadOnlyList<T> QueryNoCache<T>(this DbConnector connector, string sql, IEnumerable<(string Name, object Value)> parameters)
		{
			return connector.Command(sql, DbParameters.Create(parameters)).Query<T>();
		}

		public static IReadOnlyList<T> QueryNoCache<T>(this DbConnector connector, string sql, params (string Name, object Value)[] parameters)
		{
			return connector.Command(sql, parameters).Query<T>();
		}

		/// <summary>
		/// Same shape as QueryFirstOrDefault below; the two differ only in which command method
		/// finally runs, QueryFirst here.
		/// </summary>
		public static T QueryFirst<T>(this DbConnector connector, string sql, params (string Name, object Value)[] parameters)
		{
			return connector.Command(sql, parameters).Cache().QueryFirst<T>();
		}

		public static T QueryFirstNoCache<T>(this DbConnector connector, string sql, params (string Name, object Value)[] parameters)
		{
			return connector.Command(sql, parameters).QueryFirst<T>();
		}

		public static T QueryFirstOrDefault<T>(this DbConnector connector, string sql, params (string Name, object Value)[] parameters)
		{
			return connector.Command(sql, parameters).Cache().QueryFirstOrDefault<T>();
		}

		public static T QueryFirstOrDefaultNoCache<T>(this DbConnector connector, string sql, IEnumerable<(string Name, object Value)> parameters)
		{
			return connector.Command(sql, DbParameters.Create(parameters)).QueryFirstOrDefault<T>();
		}

		public static IEnumerable<T> Enumerate<T>(this DbConnector connector, string sql, params (string Name, object Value)[] parameters)
		{
			return connector.Command(sql, parameters).Cache().Enumerate<T>();
		}

		/// <summary>
		/// Only the NoCache forms accept an IEnumerable of parameters; a caller wanting Cache()
		/// must pass an array.
		/// </summary>
		public static IEnumerable<T> EnumerateNoCache<T>(this DbConnector connector, string sql, IEnumerable<(string Name, object Value)> parameters)
		{
			return connector.Command(sql, DbParameters.Create(parameters)).Enumerate<T>();
		}

		public static IEnumerable<T> EnumerateNoCache<T>(this DbConnector connector, string sql, params (string Name, object Value)[] parameters)
		{
			return connector.Command(sql, parameters).Enumerate<T>();
		}
	}
}
