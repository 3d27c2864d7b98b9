using Lorvinix.Sync;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lorvinix.Preferences
{
	/// <summary>
	/// One preference as it syncs: its id is the legal id made from the preference key, and its
	/// value is the preference's JSON.
	/// </summary>
	public sealed class PreferencesSyncItem : SyncItem
	{
		/// <summary>
		/// Creates an empty item.
		/// </summary>
		public PreferencesSyncItem()
		{
		}

		/// <summary>
		/// The JSON value of the preference.
		/// </summary>
		[JsonProperty("value")]
		public JToken Value { get; set; }

		/// <summary>
		/// Creates a copy of the item.
		/// </summary>
		public new PreferencesSyncItem Clone()
		{
			return (PreferencesSyncItem) CloneCore();
		}

		protected override bool IsEquivalentToCore(SyncItem other)
		{
			return other is PreferencesSyncItem item && JToken.DeepEquals(item.Value, Value);
		}

		protected override SyncItem CloneCore()
		{
			return new PreferencesSyncItem(this);
		}

		protected override void ValidateCore()
		{
			if (Value == null)
				throw new SyncItemException("A preference must have a value.");
		}

		private PreferencesSyncItem(PreferencesSyncItem source)
			: base(source)
		{
			Value = source.Value?.DeepClone();
		}
	}
}
