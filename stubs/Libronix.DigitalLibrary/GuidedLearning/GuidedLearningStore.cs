// Stand-in for the guided-learning engine's local store (Libronix.DigitalLibrary.GuidedLearning):
// the fetched templates, the user's plans with their progress, and the sync bookkeeping, kept as one
// JSON file under GuidedLearningManagerPath so that they last across restarts.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace Libronix.DigitalLibrary.GuidedLearning
{
	internal sealed class GuidedLearningStore
	{
		public GuidedLearningStore(string folder)
		{
			if (folder == null)
				throw new ArgumentNullException(nameof(folder));

			Directory.CreateDirectory(folder);
			m_filePath = Path.Combine(folder, "GuidedLearning.json");
			Data = File.Exists(m_filePath) ? JsonConvert.DeserializeObject<StoreData>(File.ReadAllText(m_filePath)) : new StoreData();
		}

		/// <summary>
		/// Callers hold this lock while they read or change Data and call Save.
		/// </summary>
		public object Lock { get; } = new object();

		public StoreData Data { get; }

		public void Save()
		{
			var tempPath = m_filePath + ".tmp";
			File.WriteAllText(tempPath, JsonConvert.SerializeObject(Data, Formatting.Indented));
			File.Move(tempPath, m_filePath, overwrite: true);
		}

		readonly string m_filePath;
	}

	internal sealed class StoreData
	{
		public string TemplatesETag { get; set; }
		/// <summary>The latest version of each template, as the service's JSON.</summary>
		public List<string> Templates { get; set; } = new List<string>();
		public int NextInternalId { get; set; } = 1;
		public List<PlanRecord> Plans { get; set; } = new List<PlanRecord>();
		public Dictionary<string, string> SyncProperties { get; set; } = new Dictionary<string, string>();
		public List<UploadRecord> Uploads { get; set; } = new List<UploadRecord>();
		/// <summary>Documents of deleted plans whose deletion is still to be uploaded.</summary>
		public List<DeletedDocumentRecord> DeletedDocuments { get; set; } = new List<DeletedDocumentRecord>();
	}

	internal sealed class PlanRecord
	{
		public int InternalId { get; set; }
		public string Id { get; set; }
		public Guid ExternalId { get; set; }
		/// <summary>The sync document id; null until the document is created on the server.</summary>
		public string DocId { get; set; }
		public string Title { get; set; }
		public string TemplateToken { get; set; }
		public string TemplateVersion { get; set; }
		/// <summary>The template the plan was made from, as the service's JSON.</summary>
		public string TemplateJson { get; set; }
		public List<int> SessionStartScreenIndexes { get; set; } = new List<int>();
		public List<DateTime?> SessionCompleteTimes { get; set; } = new List<DateTime?>();
		public GuidedLearningPlanScheduleSettingsKind ScheduleKind { get; set; }
		public int ScheduleSkip { get; set; }
		public int? CurrentScreenIndex { get; set; }
		public List<bool> CompletedScreens { get; set; } = new List<bool>();
		public int ElapsedSeconds { get; set; }
		public DateTime Modified { get; set; }
		public SyncState Heading { get; set; } = new SyncState();
		public SyncState Progress { get; set; } = new SyncState();
	}

	internal sealed class SyncState
	{
		public long? Version { get; set; }
		public int? Epoch { get; set; }
		public bool IsModified { get; set; } = true;
		public bool IsSubmitError { get; set; }
		/// <summary>The upload that holds the current content; a local change clears it.</summary>
		public string UploadId { get; set; }

		public void SetModified()
		{
			IsModified = true;
			IsSubmitError = false;
			UploadId = null;
		}
	}

	internal sealed class UploadRecord
	{
		public string UploadId { get; set; }
		public List<string> SyncIds { get; set; }
		public DateTimeOffset Time { get; set; }
	}

	internal sealed class DeletedDocumentRecord
	{
		public string DocId { get; set; }
		public long? Version { get; set; }
		public DateTime Modified { get; set; }
		public string UploadId { get; set; }
	}
}
