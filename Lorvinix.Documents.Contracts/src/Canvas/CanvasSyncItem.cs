using System;
using Libronix.Utility;
using Lorvinix.Sync;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lorvinix.Documents.Contracts.Canvas
{
	/// <summary>
	/// Synced canvas document whose ids use the document id form built from the service name.
	/// </summary>
	public sealed class CanvasSyncItem : SyncItem, IHasTitle
	{
		public const string ServiceName = "Canvas";

		public CanvasSyncItem()
		{
		}

		[JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
		public string Title { get; set; }

		[JsonProperty("content", NullValueHandling = NullValueHandling.Ignore)]
		public JObject Content { get; set; }

		/// <summary>
		/// Converts item guid to the item id format expected by the server.
		/// </summary>
		public static string ConvertGuidToId(Guid guid)
		{
			return DocumentSyncUtility.ConvertGuidToDocumentId(ServiceName, guid);
		}

		/// <summary>
		/// Converts item id to guid.
		/// </summary>
		/// <returns>Item canvas guid.</returns>
		/// <exception cref="FormatException">Canvas document id is in an invalid format.</exception>
		public static Guid ConvertIdToGuid(string id)
		{
			return DocumentSyncUtility.ConvertDocumentIdToGuid(id);
		}

		/// <summary>
		/// If the Id is of the correct format and if the guid is round-trip-able, convert the Id to a GUID and return the GUID. Otherwise return 'null'.
		/// </summary>
		public static Guid? TryConvertIdToGuid(string id)
		{
			return DocumentSyncUtility.TryConvertDocumentIdToGuid(id);
		}

		protected override bool IsEquivalentToCore(SyncItem other)
		{
			CanvasSyncItem canvasItem = other as CanvasSyncItem;
			return
				canvasItem != null &&
				canvasItem.Title == Title &&
				JToken.DeepEquals(canvasItem.Content, Content);
		}

		protected override SyncItem CloneCore()
		{
			return new CanvasSyncItem(this);
		}

		protected override void ValidateCore()
		{
			// Ensure ID is a valid GUID.
			ConvertIdToGuid(Id);

			// Title is checked before Content, so a missing title is the error reported when both
			// are absent.
			if (Title == null)
			{
				throw new SyncItemException("Canvas must have title");
			}
			else if (Content == null)
			{
				throw new SyncItemException("Canvas must have content");
			}
		}

		private CanvasSyncItem(CanvasSyncItem source) : base(source)
		{
			Title = source.Title;
			// Content is deep-cloned so edits to the clone's JSON do not reach the source.
			Content = (JObject)source.Content?.DeepClone();
		}
	}
}
