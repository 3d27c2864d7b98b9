// Stands in for Libronix.DigitalLibrary (outside library): loading saved positions and text ranges without throwing.
using System;

namespace Libronix.DigitalLibrary
{
	public static class ResourceUtility
	{
		/// <summary>
		/// The saved text range loaded in the book, or null when it is not in a form the book can load.
		/// </summary>
		public static ResourceTextRange TryLoadTextRange(Resource resource, string saved)
		{
			if (resource == null || saved == null || !resource.SupportsTextRanges)
				return null;
			try
			{
				return resource.LoadTextRange(saved);
			}
			catch (FormatException)
			{
				return null;
			}
			catch (OverflowException)
			{
				return null;
			}
		}

		/// <summary>
		/// The saved position loaded in the book, or null when it is not in a form the book can load.
		/// </summary>
		public static ResourcePosition TryLoadPosition(Resource resource, string saved)
		{
			if (resource == null || saved == null)
				return null;
			try
			{
				return resource.LoadPosition(saved);
			}
			catch (FormatException)
			{
				return null;
			}
			catch (OverflowException)
			{
				return null;
			}
		}
	}
}
