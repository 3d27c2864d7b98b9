// Stands in for Lorvinix.Sync.V3.InvalidSyncItem (outside sync library): a downloaded item that failed validation; it keeps its sync data and the errors and is never integrated.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Lorvinix.Sync.V3
{
	/// <summary>
	/// A downloaded item that is not valid.
	/// </summary>
	public sealed class InvalidSyncItem : SyncItem
	{
		public InvalidSyncItem(string syncId, IEnumerable<string> validationErrors, bool isDeleted, long? version, int? epoch, DateTimeOffset modifiedDate)
			: base(syncId, isDeleted, version, epoch, modifiedDate, null)
		{
			ValidationErrors = validationErrors.ToList().AsReadOnly();
		}

		/// <summary>
		/// Why the item is not valid.
		/// </summary>
		public ReadOnlyCollection<string> ValidationErrors { get; }

		/// <summary>
		/// An invalid item is equivalent to another invalid item with the same errors.
		/// </summary>
		protected override bool IsContentEquivalentToCore(SyncItem other)
		{
			return other is InvalidSyncItem invalid && invalid.ValidationErrors.SequenceEqual(ValidationErrors);
		}
	}
}
