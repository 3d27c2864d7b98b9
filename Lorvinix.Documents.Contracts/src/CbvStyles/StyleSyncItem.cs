using System;
using Libronix.Utility;
using Lorvinix.Sync;

namespace Lorvinix.Documents.Contracts.CbvStyles
{
	/// <summary>
	/// Represents the live content of a Custom Bible Verse style item.
	/// </summary>
	public sealed class StyleSyncItem : SyncItem, IHasTitle
	{
		/// <summary>
		/// Declared limit for titles; ValidateCore does not enforce it.
		/// </summary>
		public static readonly int MaximumTitleLength = 256;
		public const string ServiceName = "CbvStyles";
		public StyleSyncItem()
		{
		}

		public string Title{ get; set; }
		public string Format{ get; set; }

		public StyleSyncItem Clone()
		{
			return (StyleSyncItem)CloneCore();
		}

		/// <summary>
		/// Converts an ID from a guid to string
		/// </summary>
		public static string ConvertIdToString(Guid guid)
		{
			// Default guid text: lowercase with dashes, unlike the no-dash ids of Clippings and
			// Bibliography.
			return guid.ToString();
		}

		/// <summary>
		/// Converts an ID from a string to a guid
		/// </summary>
		public static Guid ConvertIdToGuid(string id)
		{
			Guid? value = TryConvertIdToGuid(id);
			if (!value.HasValue)
			{
				throw new SyncItemException("ID must be a GUID in the default format.");
			}

			return value.Value;
		}

		/// <summary>
		/// If the Id is in the correct format and round-trip-able, convert the id to a guid and return it, otherwise null
		/// </summary>
		public static Guid? TryConvertIdToGuid(string id)
		{
			Guid value;
			// Only the exact default form round-trips; braces, uppercase or a missing dash return
			// null.
			if (!GuidUtility.TryParse(id, out value) || id != ConvertIdToString(value))
			{
				return null;
			}
			return value;
		}

		protected override bool IsEquivalentToCore(SyncItem other)
		{
			// Unlike the patchable items, no base equivalence check is made here; only Title and
			// Format are compared.
			StyleSyncItem styleItem = other as StyleSyncItem;
			return styleItem != null && 
				styleItem.Title == Title && 
				styleItem.Format == Format;
		}

		protected override SyncItem CloneCore()
		{
			return new StyleSyncItem(this);
		}

		protected override void ValidateCore()
		{
			// Validation only checks the Id; a null Title or Format passes.
			ConvertIdToGuid(Id);
		}

		private StyleSyncItem(StyleSyncItem item) : base(item)
		{
			Title = item.Title;
			Format = item.Format;
		}
	}
}
