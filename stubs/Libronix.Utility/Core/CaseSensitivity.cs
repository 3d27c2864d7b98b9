// Stands in for Libronix.Utility.CaseSensitivity (outside utility library).
namespace Libronix.Utility
{
	public enum CaseSensitivity
	{
		CaseSensitive,
		CaseInsensitive,
	}
}
