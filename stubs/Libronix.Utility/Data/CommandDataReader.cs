// Stands in for the data reader of Libronix.Utility.Data (outside utility library): a reader that disposes its command too.
using System;
using System.Data;
using System.Data.Common;

namespace Libronix.Utility.Data
{
	internal sealed class CommandDataReader : IDataReader
	{
		public CommandDataReader(DbDataReader reader, DbCommand command)
		{
			m_reader = reader;
			m_command = command;
		}

		public object this[int i] => m_reader[i];
		public object this[string name] => m_reader[name];
		public int Depth => m_reader.Depth;
		public bool IsClosed => m_reader.IsClosed;
		public int RecordsAffected => m_reader.RecordsAffected;
		public int FieldCount => m_reader.FieldCount;

		public void Close() => m_reader.Close();

		public void Dispose()
		{
			m_reader.Dispose();
			m_command.Dispose();
		}

		public bool GetBoolean(int i) => m_reader.GetBoolean(i);
		public byte GetByte(int i) => m_reader.GetByte(i);
		public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length) => m_reader.GetBytes(i, fieldOffset, buffer, bufferoffset, length);
		public char GetChar(int i) => m_reader.GetChar(i);
		public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length) => m_reader.GetChars(i, fieldoffset, buffer, bufferoffset, length);
		public IDataReader GetData(int i) => m_reader.GetData(i);
		public string GetDataTypeName(int i) => m_reader.GetDataTypeName(i);
		public DateTime GetDateTime(int i) => m_reader.GetDateTime(i);
		public decimal GetDecimal(int i) => m_reader.GetDecimal(i);
		public double GetDouble(int i) => m_reader.GetDouble(i);
		public Type GetFieldType(int i) => m_reader.GetFieldType(i);
		public float GetFloat(int i) => m_reader.GetFloat(i);
		public Guid GetGuid(int i) => m_reader.GetGuid(i);
		public short GetInt16(int i) => m_reader.GetInt16(i);
		public int GetInt32(int i) => m_reader.GetInt32(i);
		public long GetInt64(int i) => m_reader.GetInt64(i);
		public string GetName(int i) => m_reader.GetName(i);
		public int GetOrdinal(string name) => m_reader.GetOrdinal(name);
		public DataTable GetSchemaTable() => m_reader.GetSchemaTable();
		public string GetString(int i) => m_reader.GetString(i);
		public object GetValue(int i) => m_reader.GetValue(i);
		public int GetValues(object[] values) => m_reader.GetValues(values);
		public bool IsDBNull(int i) => m_reader.IsDBNull(i);
		public bool NextResult() => m_reader.NextResult();
		public bool Read() => m_reader.Read();

		readonly DbDataReader m_reader;
		readonly DbCommand m_command;
	}
}
