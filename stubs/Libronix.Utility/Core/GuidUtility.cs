// Stands in for Libronix.Utility.GuidUtility (outside utility library): GUID parsing, formatting and name-based GUIDs.
using System;
using System.Security.Cryptography;
using System.Text;

namespace Libronix.Utility
{
	public static class GuidUtility
	{
		/// <summary>
		/// Creates a name-based GUID (RFC 4122 §4.3, version 5: SHA-1) from a namespace and a UTF-8 name.
		/// The same namespace and name always give the same GUID.
		/// </summary>
		public static Guid Create(Guid namespaceId, string name) => Create(namespaceId, Encoding.UTF8.GetBytes(name ?? throw new ArgumentNullException(nameof(name))));

		/// <summary>
		/// Creates a name-based GUID (RFC 4122 §4.3, version 5: SHA-1) from a namespace and name bytes.
		/// </summary>
		public static Guid Create(Guid namespaceId, byte[] nameBytes)
		{
			if (nameBytes == null)
				throw new ArgumentNullException(nameof(nameBytes));

			// the namespace goes into the hash in network byte order
			byte[] namespaceBytes = namespaceId.ToByteArray();
			SwapByteOrder(namespaceBytes);

			byte[] data = new byte[namespaceBytes.Length + nameBytes.Length];
			Buffer.BlockCopy(namespaceBytes, 0, data, 0, namespaceBytes.Length);
			Buffer.BlockCopy(nameBytes, 0, data, namespaceBytes.Length, nameBytes.Length);
			byte[] hash = SHA1.HashData(data);

			byte[] guidBytes = new byte[16];
			Array.Copy(hash, 0, guidBytes, 0, 16);
			guidBytes[6] = (byte) ((guidBytes[6] & 0x0F) | (5 << 4));
			guidBytes[8] = (byte) ((guidBytes[8] & 0x3F) | 0x80);

			SwapByteOrder(guidBytes);
			return new Guid(guidBytes);
		}

		public static bool TryParse(string value, out Guid guid) => Guid.TryParse(value, out guid);

		public static Guid? TryParse(string value) => Guid.TryParse(value, out var guid) ? guid : default(Guid?);

		/// <summary>
		/// Formats as 32 lowercase hex digits without dashes or braces.
		/// </summary>
		public static string ToLowerNoDashString(this Guid guid) => guid.ToString("N");

		public static Guid FromLowerNoDashString(this string value) => TryFromLowerNoDashString(value) ?? throw new FormatException("Not a lowercase no-dash GUID: " + value);

		/// <summary>
		/// Parses 32 lowercase hex digits; null (also for null) when the text is not in exactly that form.
		/// </summary>
		public static Guid? TryFromLowerNoDashString(string value)
		{
			if (value == null || value.Length != 32)
				return null;
			foreach (char ch in value)
			{
				if (!(ch >= '0' && ch <= '9' || ch >= 'a' && ch <= 'f'))
					return null;
			}
			return Guid.ParseExact(value, "N");
		}

		static void SwapByteOrder(byte[] guid)
		{
			Swap(guid, 0, 3);
			Swap(guid, 1, 2);
			Swap(guid, 4, 5);
			Swap(guid, 6, 7);
		}

		static void Swap(byte[] bytes, int left, int right) => (bytes[left], bytes[right]) = (bytes[right], bytes[left]);
	}
}
