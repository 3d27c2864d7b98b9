// Stands in for the ToInvariantString extensions of Libronix.Utility (outside utility library).
using System.Globalization;

namespace Libronix.Utility
{
	public static class InvariantConvertExtensions
	{
		public static string ToInvariantString(this int value) => value.ToString(CultureInfo.InvariantCulture);

		public static string ToInvariantString(this long value) => value.ToString(CultureInfo.InvariantCulture);

		public static string ToInvariantString(this double value) => value.ToString("R", CultureInfo.InvariantCulture);
	}
}
