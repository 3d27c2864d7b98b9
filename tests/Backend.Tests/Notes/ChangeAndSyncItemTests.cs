using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torbevex.NotesApi.ClientCore;
using Torbevex.NotesApi.v1;
using Xunit;

namespace Backend.Tests.Notes
{
	public class ChangeAndSyncItemTests
	{
		[Fact]
		public async Task CreatingNoteRaisesDataChangedWithItsFields()
		{
			using var context = new NotesTestContext();
			var changes = new List<NotesApiDataChangeEventArgs>();
			context.Api.DataChanged += (sender, args) => changes.Add(args);

			var note = await context.CreateNoteAsync(new NoteDto { Content = new NoteContentDto { RichText = "<p>Amen</p>" } });

			var change = changes.Single(x => x.NoteId == note.Id);
			Assert.True(change.IsLocal);
			Assert.Contains(NoteField.Content, change.NoteFields);
		}

		[Fact]
		public async Task DownloadedRoleChangeRaisesDataChanged()
		{
			using var context = new NotesTestContext();
			var changes = new List<NotesApiDataChangeEventArgs>();
			context.Api.DataChanged += (sender, args) => changes.Add(args);
			SyncItemDto Heading(Role role) => new SyncItemDto
			{
				Id = "notebook/77/heading",
				Sync = new SyncDataDto { Modified = "2024-05-01T00:00:00Z", User = "7", RevisionNumber = 1 },
				NotebookHeading = new NotebookHeadingDto { ExternalId = "0123456789abcdef0123456789abcdef", Created = "2024-05-01T00:00:00Z", CreatedBy = "7", Title = "Shared", Role = role },
			};

			await context.Repository.IntegrateItemsAsync(new[] { Heading(Role.Editor) }, null, CancellationToken.None);
			changes.Clear();
			await context.Repository.IntegrateItemsAsync(new[] { Heading(Role.Viewer) }, null, CancellationToken.None);

			Assert.Contains(NotebookField.Role, changes.Single().NotebookFields);
		}

		[Fact]
		public async Task NoteClippingSyncItemCarriesTheClipping()
		{
			using var context = new NotesTestContext();
			var note = await context.CreateNoteAsync(new NoteDto { NoteKind = NoteKind.Clipping, Clipping = new NoteClippingDto { TitleRichText = "<p>John 1</p>", ExcerptRichText = "<p>In the beginning</p>" } });
			var noteId = (await context.Repository.GetNoteRecordIdsAsync(new[] { note.Id }, CancellationToken.None))[note.Id];

			using var unitOfWork = await context.Repository.StartUnitOfWorkAsync(CancellationToken.None);
			var response = await unitOfWork.GetNoteSyncItemAsync(noteId, SyncItemKind.NoteClipping, CancellationToken.None);
			Assert.Equal("<p>In the beginning</p>", response.Item.NoteClipping.ExcerptRichText);
		}
	}
}
