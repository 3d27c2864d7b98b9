// Stands in for Lorvinix.Sync.WebService.JsonSyncService<T> (outside sync library): the ISyncService of a SyncClient,
// talking JSON over HTTP to an item-sync web service (the stand-in server serves the same protocol).
//
// Wire protocol (all bodies JSON, UTF-8; an item is the JSON of T, whose sync data is "id", "modified" (ISO 8601),
// "deleted" (true or absent) and "rev" (the server revision, absent for an item the server has not seen)):
//   POST {serviceUri}/upload
//     request:  {"clientId": "<client id>", "items": [item, ...]}   (each item's "rev" is the revision it was based on)
//     response 200: {"serverId": "<server id>", "results": [result, ...]}, one result per item, in order:
//       {"id": "...", "rev": <new revision>}       accepted; the server stored it under a new revision
//       {"id": "...", "conflict": item}            its "rev" is not the server's current one; the server's copy is given
//       {"id": "...", "error": "<message>"}        rejected
//   GET {serviceUri}/download?clientId=<client id>[&since=<milestone>]
//     response 200: {"serverId": "<server id>", "milestone": "<milestone>", "items": [item, ...]}
//       the items (deleted ones included) whose revision is newer than the milestone, all if there is none;
//       "milestone" is what to send as "since" next time.
//   Any other status fails the sync (WebServiceException).
// Requests carry the WebServiceRequestSettings (user agent, authorization, headers, timeout).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Libronix.Utility.Json.Web;
using Libronix.Utility.Net;
using Lorvinix.Sync.Client;
using Newtonsoft.Json;

namespace Lorvinix.Sync.WebService
{
	/// <summary>
	/// A JSON item-sync web service for items of type T.
	/// </summary>
	public sealed class JsonSyncService<T> : JsonWebServiceClientBase, ISyncService
		where T : SyncItem
	{
		public JsonSyncService(Uri serviceUri, string clientId, WebServiceRequestSettings settings)
			: base(serviceUri, new JsonWebServiceClientSettings { RequestSettings = settings })
		{
			m_clientId = clientId;
		}

		/// <summary>
		/// The item type's name less "SyncItem" (e.g. "Preferences" for PreferencesSyncItem).
		/// </summary>
		public string ServiceName
		{
			get
			{
				string name = typeof(T).Name;
				return name.EndsWith("SyncItem", StringComparison.Ordinal) && name.Length > 8 ? name.Substring(0, name.Length - 8) : name;
			}
		}

		public async Task<SyncUploadResult> UploadItemsAsync(IReadOnlyList<SyncItem> items, CancellationToken cancellationToken)
		{
			var response = await CreateRequest<UploadResponse>("upload")
				.WithPostMethod()
				.WithJsonContent(new UploadRequestDto { ClientId = m_clientId, Items = items.Cast<T>().ToList() })
				.GetResponseAsync(cancellationToken).ConfigureAwait(false);
			return new SyncUploadResult
			{
				ServerId = response.OK.ServerId,
				Results = (response.OK.Results ?? new List<ItemResultDto>()).Select(x => new SyncItemResult
				{
					Id = x.Id,
					RevisionNumber = x.RevisionNumber,
					Conflict = x.Conflict,
					Error = x.Error,
				}).ToList().AsReadOnly(),
			};
		}

		public async Task<SyncDownloadResult> DownloadItemsAsync(string milestone, CancellationToken cancellationToken)
		{
			var response = await CreateRequest<DownloadResponse>("download", new { clientId = m_clientId, since = milestone })
				.GetResponseAsync(cancellationToken).ConfigureAwait(false);
			return new SyncDownloadResult
			{
				ServerId = response.OK.ServerId,
				Milestone = response.OK.Milestone,
				Items = new ReadOnlyCollection<SyncItem>((response.OK.Items ?? new List<T>()).Cast<SyncItem>().ToList()),
			};
		}

		sealed class UploadRequestDto
		{
			[JsonProperty("clientId")]
			public string ClientId { get; set; }

			[JsonProperty("items")]
			public List<T> Items { get; set; }
		}

		sealed class UploadResponse
		{
			public UploadResponseDto OK { get; set; }
		}

		sealed class UploadResponseDto
		{
			[JsonProperty("serverId")]
			public string ServerId { get; set; }

			[JsonProperty("results")]
			public List<ItemResultDto> Results { get; set; }
		}

		sealed class ItemResultDto
		{
			[JsonProperty("id")]
			public string Id { get; set; }

			[JsonProperty("rev")]
			public long? RevisionNumber { get; set; }

			[JsonProperty("conflict")]
			public T Conflict { get; set; }

			[JsonProperty("error")]
			public string Error { get; set; }
		}

		sealed class DownloadResponse
		{
			public DownloadResponseDto OK { get; set; }
		}

		sealed class DownloadResponseDto
		{
			[JsonProperty("serverId")]
			public string ServerId { get; set; }

			[JsonProperty("milestone")]
			public string Milestone { get; set; }

			[JsonProperty("items")]
			public List<T> Items { get; set; }
		}

		readonly string m_clientId;
	}
}
