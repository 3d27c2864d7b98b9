// Part of the stand-in servers (stubs/Servers), standing in for the web services' per-user storage: everything one
// signed-in user has on the servers, in memory.
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using NotesSync = Torbevex.NotesApi.v1;
using CourseSync = Torbevex.GuidedLearningApi.Sync.v1;
using Torbevex.GuidedLearningApi.v1;

namespace Servers
{
	public sealed class UserData
	{
		public UserData(ServerUser user)
		{
			User = user;
			Events = new UserEvents();
			Notes = new ItemSyncStore<NotesSync.SyncItemDto>(x => x.Id, x => x.Sync?.RevisionNumber,
				(x, revision, epoch) => { x.Sync = x.Sync ?? new NotesSync.SyncDataDto(); x.Sync.RevisionNumber = revision; x.Sync.Epoch = epoch; },
				x => NotesSync.SyncId.TryParse(x) != null);
			Courses = new ItemSyncStore<CourseSync.SyncItemDto>(x => x.Id, x => x.Version,
				(x, revision, epoch) => { x.Version = revision; x.Epoch = epoch; },
				IsValidCourseSyncId);
			Preferences = new ItemSyncStore<JObject>(x => (string) x["id"], x => (long?) x["rev"],
				(x, revision, epoch) => x["rev"] = revision,
				x => x.Length != 0);
			Notes.Changed += (sender, e) => Events.Raise(new[] { "NotesApi" });
			Courses.Changed += (sender, e) => Events.Raise(new[] { "GuidedLearning" });
			Preferences.Changed += (sender, e) => Events.Raise(new[] { "Preferences" });
		}

		public ServerUser User { get; }

		public UserEvents Events { get; }

		/// <summary>
		/// Notes sync (Torbevex.NotesApi.v1's SyncItemDto, ids "note/{doc}/{field}" and "notebook/{doc}/heading").
		/// </summary>
		public ItemSyncStore<NotesSync.SyncItemDto> Notes { get; }

		/// <summary>
		/// Course sync (Torbevex.GuidedLearningApi.Sync.v1's SyncItemDto, ids "{doc}", "{doc}/schedule", "{doc}/progress").
		/// </summary>
		public ItemSyncStore<CourseSync.SyncItemDto> Courses { get; }

		/// <summary>
		/// Preferences sync (items of the JsonSyncService protocol, as JSON).
		/// </summary>
		public ItemSyncStore<JObject> Preferences { get; }

		/// <summary>
		/// The user's plans (Torbevex.GuidedLearningApi.v1), by id.
		/// </summary>
		public Dictionary<string, GuidedLearningPlanDto> Plans { get; } = new Dictionary<string, GuidedLearningPlanDto>();

		/// <summary>
		/// Custom resource metadata (Lorvinix.Documents.CustomResourceMetadata.Client's JSON), by resource id.
		/// </summary>
		public Dictionary<string, JObject> ResourceMetadata { get; } = new Dictionary<string, JObject>();

		static bool IsValidCourseSyncId(string id)
		{
			var parts = id.Split('/');
			return parts[0].Length != 0 && (parts.Length == 1 || parts.Length == 2 && (parts[1] == "schedule" || parts[1] == "progress"));
		}
	}
}
