// Stands in for Lorvinix.Sync.V3.DocumentClient (outside sync library): the server side of a SyncV3Client, a web
// service client whose *Core members a concrete client implements (e.g. over a Facility API); the public members
// are what SyncV3Client calls. Batch downloads are split into batches of at most MaxSyncItemBatchSize ids.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Libronix.Utility.Json.Web;
using Lorvinix.Sync.V3.Responses;

namespace Lorvinix.Sync.V3
{
	public abstract class DocumentClient : JsonWebServiceClientBase
	{
		protected DocumentClient(Uri baseUri, JsonWebServiceClientSettings settings)
			: base(baseUri, settings)
		{
		}

		/// <summary>
		/// The most ids to ask for in one batch download.
		/// </summary>
		public int MaxSyncItemBatchSize => Math.Max(1, MaxSyncItemBatchSizeCore);

		public Task<ServerIdResponse> GetServerIdAsync() => GetServerIdAsyncCore();

		public Task<SyncItemResponse> GetSyncItemAsync(string syncId) => GetSyncItemAsyncCore(syncId);

		/// <summary>
		/// Downloads the items with the given ids: one response per id, in the same order.
		/// </summary>
		public async Task<ReadOnlyCollection<SyncItemResponse>> GetSyncItemBatchAsync(IEnumerable<string> syncIds)
		{
			var responses = new List<SyncItemResponse>();
			foreach (string[] batch in syncIds.Chunk(MaxSyncItemBatchSize))
				responses.AddRange(await GetSyncItemBatchAsyncCore(batch).ConfigureAwait(false));
			return responses.AsReadOnly();
		}

		/// <summary>
		/// Downloads the items changed since the milestone (all if it is null), with the results of earlier uploads.
		/// </summary>
		public Task<LatestItemsResponse> GetLatestItemsAsync(string serverId, string clientId, string milestone) =>
			GetLatestItemsAsyncCore(serverId, clientId, milestone);

		/// <summary>
		/// Submits items; their results come with a later GetLatestItemsAsync.
		/// </summary>
		public Task<UploadItemsResponse> SubmitItemsAsync(string serverId, string clientId, IEnumerable<SyncItem> items) =>
			SubmitItemsAsyncCore(serverId, clientId, items);

		protected abstract Task<ServerIdResponse> GetServerIdAsyncCore();

		protected virtual int MaxSyncItemBatchSizeCore => 50;

		protected abstract Task<SyncItemResponse> GetSyncItemAsyncCore(string syncId);

		/// <summary>
		/// Downloads a batch of items; by default one by one.
		/// </summary>
		protected virtual async Task<ReadOnlyCollection<SyncItemResponse>> GetSyncItemBatchAsyncCore(IEnumerable<string> syncIds)
		{
			var responses = new List<SyncItemResponse>();
			foreach (string syncId in syncIds)
				responses.Add(await GetSyncItemAsyncCore(syncId).ConfigureAwait(false));
			return responses.AsReadOnly();
		}

		protected abstract Task<LatestItemsResponse> GetLatestItemsAsyncCore(string serverId, string clientId, string milestone);

		protected abstract Task<UploadItemsResponse> SubmitItemsAsyncCore(string serverId, string clientId, IEnumerable<SyncItem> items);
	}
}
