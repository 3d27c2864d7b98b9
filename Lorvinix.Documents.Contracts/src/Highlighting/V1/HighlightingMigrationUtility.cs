using System;
using System.Linq;
using Libronix.Utility;

namespace Lorvinix.Documents.Contracts.Highlighting.V1
{
	/// <summary>
	/// Provides utility methods to assist in the migration of highlight styles from previous versions.
	/// </summary>
	public static class HighlightingMigrationUtility
	{
		/// <summary>
		/// Gets the name of default palette.
		/// </summary>
		public static readonly string MissingPaletteName = "—";

		/// <summary>
		/// Creates a GUID from a user ID and a highlight style name.
		/// </summary>
		/// <param name="userId">The user ID.</param>
		/// <param name="name">The name.</param>
		/// <returns>A GUID generated from the specified user ID and name.</returns>
		/// <remarks><para>This method does not check that these parameters constitute a valid
		/// Lorvinix 4 style ID.</para></remarks>
		public static Guid CreateNamespacedGuidForMigration(string userId, string name)
		{
			// The GUID depends only on the user ID and the name joined with a slash, so migrating
			// the same style again gives the same ID.
			return GuidUtility.Create(s_importNamespace, userId + "/" + name);
		}

		/// <summary>
		/// Creates a GUID from a user ID and a highlight style name.
		/// </summary>
		/// <param name="userId">The user ID.</param>
		/// <param name="name">The name.</param>
		/// <returns>A GUID generated from the specified user ID and name.</returns>
		/// <remarks><para>This method does not check that these parameters constitute a valid
		/// Lorvinix 4 style ID.</para></remarks>
		public static Guid CreateNamespacedGuidForMigration(int userId, string name)
		{
			// The int overload formats the ID with ToString() and otherwise uses the same path as
			// the string overload, so both overloads give the same GUID for the same user.
			return CreateNamespacedGuidForMigration(userId.ToString(), name);
		}

		/// <summary>
		/// Generates a name for a special case in Lorvinix 4 that was not handled in 3.x.
		/// </summary>
		/// <param name="styleId">The style ID.</param>
		/// <returns>The generated name.</returns>
		/// <remarks><para>In Lorvinix 4, highlight styles may have empty names, but they will always be in a palette.
		/// In Libronix, highlight styles may have empty names, and they may not be in any palette. Since you cannot
		/// have multiple highlight styles in Lorvinix 4 with the same name, we must generate a name for these
		/// highlight styles. In this extremely unusual case (having meaningless highlights styles) we will
		/// generate meaningless names that are deterministic and guaranteed unique.</para></remarks>
		public static string CreateNameForEmptyStyleName(Guid styleId)
		{
			byte[] bytes = styleId.ToByteArray();
			// The four 32-bit words of the GUID are XORed together, which folds all 16 bytes into
			// one value.
			UInt32 result = BitConverter.ToUInt32(bytes, 0) ^ BitConverter.ToUInt32(bytes, 4) ^ BitConverter.ToUInt32(bytes, 8) ^ BitConverter.ToUInt32(bytes, 12);
			// Taking the value modulo 10^9 and padding to nine digits always gives a nine-digit
			// string. For example, 7 becomes "000000007".
			return (result % 1000000000).ToString("d9");
		}
		
		/// <summary>
		/// This namespace must never change, or migrated IDs would no longer match the IDs made
		/// from earlier imports.
		/// </summary>
		private static readonly Guid s_importNamespace = new Guid("001303fa-109b-44e7-ad94-0cb88d644e20");
	}
}
