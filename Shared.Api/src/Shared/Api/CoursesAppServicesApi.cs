/*
 * Gives the courses app two entry points into managers it is handed: one starts syncing and the
 * other refreshes note anchors. Both report a missing manager as a Conflict failure rather than
 * throwing. StartSyncAsync holds a per-instance lock, so its checks and start-up steps run as one
 * unit.
 */
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;
using Torbevex.CoursesAppServicesApi.v1;
using Libronix.DigitalLibrary.NotesTool;
using Libronix.Utility.Logging;
using Lorvinix.Sync.Client;
using Lorvinix.UserEvents.Manager;

namespace Shared.Api
{
	public class CoursesAppServicesApi : ICoursesAppServicesApi
	{
		public CoursesAppServicesApi(NotesToolManager notesToolManager, SyncManager syncManager, UserEventManager userEventManager)
		{
			m_notesToolManager = notesToolManager;
			m_syncManager = syncManager;
			m_userEventManager = userEventManager;
			m_lock = new object();
		}

		/// <inheritdoc />
		public async Task<ServiceResult<StartSyncResponseDto>> StartSyncAsync(StartSyncRequestDto request, CancellationToken cancellationToken)
		{
			// All three checks run before any manager is touched, so a rejected call leaves user
			// events and sync unchanged. The lock keeps a second concurrent call from interleaving
			// with these checks and the start-up sequence.
			lock (m_lock)
			{
				Log.Info("Sync starting.");
				if (m_syncManager == null)
				{
					var errorMessage = "SyncManager not initialized.";
					Log.Error(errorMessage);
					return ServiceResult.Failure(ServiceErrors.CreateConflict(errorMessage));
				}

				if (m_syncManager.State != SyncManagerState.NotStarted)
				{
					var errorMessage = "Sync already started.";
					Log.Error(errorMessage);
					return ServiceResult.Failure(ServiceErrors.CreateConflict(errorMessage));
				}

				if (m_userEventManager == null)
				{
					var errorMessage = "UserEventManager not initialized.";
					Log.Error(errorMessage);
					return ServiceResult.Failure(ServiceErrors.CreateConflict(errorMessage));
				}
				// User events are switched to background updates and refreshed once before sync
				// starts. An immediate sync is then requested with the Migration purpose.
				m_userEventManager.IsBackgroundUpdateEnabled = true;
				m_userEventManager.UpdateNow();
				m_syncManager.Start();
				m_syncManager.SyncNow(SyncPurpose.Migration);
				Log.Info("Sync started.");
				return ServiceResult.Success(new StartSyncResponseDto());
			}
		}

		/// <inheritdoc />
		public async Task<ServiceResult<UpdateNoteAnchorsResponseDto>> UpdateNoteAnchorsAsync(UpdateNoteAnchorsRequestDto request, CancellationToken cancellationToken)
		{
			var notesToolManager = m_notesToolManager;
			if (notesToolManager == null)
			{
				var errorMessage = "NotesToolManager not initialized.";
				Log.Error(errorMessage);
				return ServiceResult.Failure(ServiceErrors.CreateConflict(errorMessage));
			}

			// No lock is taken here, so this can run at the same time as StartSyncAsync.
			notesToolManager.UpdateAnchors();
			return ServiceResult.Success(new UpdateNoteAnchorsResponseDto());
		}

		private static Logger Log { get; } = LogManager.GetLogger("CoursesAppServicesApi");
		private readonly NotesToolManager m_notesToolManager;
		private readonly SyncManager m_syncManager;
		private readonly UserEventManager m_userEventManager;

		private readonly object m_lock;
	}
}
