// Stands in for Libronix.Utility.UrlEncodingSettings (outside utility library).
namespace Libronix.Utility
{
	/// <summary>
	/// How <see cref="UrlEncoding"/> encodes: whether a space becomes '+' and whether hex digits are upper case.
	/// </summary>
	public sealed class UrlEncodingSettings
	{
		public bool EncodeSpaceAsPlus { get; set; }

		public bool UppercaseHexDigits { get; set; }

		/// <summary>
		/// The settings of System.Web.HttpUtility.UrlEncode: '+' for space, lowercase hex digits.
		/// </summary>
		public static UrlEncodingSettings HttpUtilitySettings => new UrlEncodingSettings { EncodeSpaceAsPlus = true, UppercaseHexDigits = false };
	}
}
