// Stands in for Libronix.Utility.ResourceIdUtility (outside utility library): resource id rules.
using System.Linq;

namespace Libronix.Utility
{
	public static class ResourceIdUtility
	{
		/// <summary>
		/// A legal id has 1 to 50 characters, each an ASCII letter or digit or one of _ : . - { } @
		/// (the rule Lorvinix.Documents.CustomResourceMetadata.Client's CustomResourceMetadataClient keeps a copy of).
		/// </summary>
		public static bool IsLegalId(string id) => !string.IsNullOrEmpty(id) && id.Length <= c_maximumIdLength && id.All(IsLegalIdChar);

		static bool IsLegalIdChar(char ch) => ch >= 'A' && ch <= 'Z' || ch >= 'a' && ch <= 'z' || ch >= '0' && ch <= '9' ||
			ch == '_' || ch == ':' || ch == '.' || ch == '-' || ch == '{' || ch == '}' || ch == '@';

		const int c_maximumIdLength = 50;
	}
}
