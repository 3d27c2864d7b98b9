// Stands in for Lorvinix.Sync.SyncItem (outside sync library): the base of every item that syncs through a
// sync service. The item's sync data (id, modification date, deleted flag, revision) travels in the item's JSON
// as "id", "modified", "deleted" and "rev"; the derived classes add their content properties.
using System;
using System.Linq;
using System.Reflection;
using Libronix.Utility;
using Newtonsoft.Json;

namespace Lorvinix.Sync
{
	/// <summary>
	/// An item that is synchronized with a sync server.
	/// </summary>
	public abstract class SyncItem : IHasEquivalence<SyncItem>
	{
		/// <summary>
		/// Creates an empty item.
		/// </summary>
		protected SyncItem()
		{
		}

		/// <summary>
		/// Creates a copy of the sync data of the source item; derived classes copy their content.
		/// </summary>
		protected SyncItem(SyncItem source)
		{
			Id = source.Id;
			ModifiedDate = source.ModifiedDate;
			IsDeleted = source.IsDeleted;
			RevisionNumber = source.RevisionNumber;
		}

		/// <summary>
		/// The ID of the item.
		/// </summary>
		[JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
		public string Id { get; set; }

		/// <summary>
		/// The date the item was last modified.
		/// </summary>
		[JsonProperty("modified", NullValueHandling = NullValueHandling.Ignore)]
		public DateTimeOffset? ModifiedDate { get; set; }

		/// <summary>
		/// True if the item has been deleted.
		/// </summary>
		[JsonProperty("deleted", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public bool IsDeleted { get; set; }

		/// <summary>
		/// The server revision of the item, or null if the server has never seen it.
		/// </summary>
		[JsonProperty("rev", NullValueHandling = NullValueHandling.Ignore)]
		public long? RevisionNumber { get; set; }

		/// <summary>
		/// Creates a copy of the item.
		/// </summary>
		public SyncItem Clone()
		{
			return CloneCore();
		}

		/// <summary>
		/// Throws a SyncItemException if the item is not valid. A deleted item needs only an ID.
		/// </summary>
		public void Validate()
		{
			if (string.IsNullOrEmpty(Id))
				throw new SyncItemException("Invalid sync item ID: " + (Id ?? "(null)"));
			if (!IsDeleted)
				ValidateCore();
		}

		/// <summary>
		/// Returns true if the other item has the same ID, deleted state and content.
		/// </summary>
		public bool IsEquivalentTo(SyncItem other)
		{
			return other != null && other.GetType() == GetType() && other.Id == Id && other.IsDeleted == IsDeleted &&
				(IsDeleted || IsEquivalentToCore(other));
		}

		/// <summary>
		/// Removes the content of the item (e.g. when it is deleted), keeping its sync data. By default, every
		/// JSON content property declared by the derived classes is reset to its default value (the patch of a
		/// patchable item is kept).
		/// </summary>
		public virtual void ClearContent()
		{
			for (Type type = GetType(); type != typeof(SyncItem) && !(type.IsGenericType && type.GetGenericTypeDefinition() == typeof(JsonPatchableSyncItem<>)); type = type.BaseType)
			{
				foreach (PropertyInfo property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)
					.Where(x => x.CanWrite && x.GetIndexParameters().Length == 0 && x.GetCustomAttribute<JsonPropertyAttribute>() != null))
				{
					property.SetValue(this, property.PropertyType.IsValueType ? Activator.CreateInstance(property.PropertyType) : null);
				}
			}
		}

		/// <summary>
		/// Determines whether the content of this item is equivalent to that of the other item.
		/// </summary>
		protected abstract bool IsEquivalentToCore(SyncItem other);

		/// <summary>
		/// Creates a copy of the item.
		/// </summary>
		protected abstract SyncItem CloneCore();

		/// <summary>
		/// Throws a SyncItemException if the content of the item is not valid.
		/// </summary>
		protected abstract void ValidateCore();
	}
}
