/*
 * Checks how notes become markup for a range of a resource, and how note styles are counted and
 * replaced. The markup test marks the resource version as current and creates a highlight anchored
 * to a text range. It runs the resource and anchor updates before querying, because the markup is
 * read from updated anchors. The style test counts notes per style before and after a bulk style
 * change, then reads one note back to see its new color.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torbevex.NotesApi.Core;
using Torbevex.NotesApi.v1;
using Xunit;

namespace Backend.Tests.Notes
{
	public class MarkupAndStyleTests
	{
		[Fact]
		public async Task NotesMarkupForRangeComesFromUpdatedTextRangeAnchors()
		{
			using var context = new NotesTestContext();
			// Registering the version as current lets UpdateCurrentResourcesAsync and the anchor
			// update accept this resource.
			context.DigitalLibrary.CurrentVersions["LLS:ESV"] = "2024-01-01";
			var note = await context.CreateNoteAsync(new NoteDto
			{
				NoteKind = NoteKind.Highlight,
				Anchors = new[] { new NoteAnchorDto { TextRange = new NoteAnchorTextRangeDto { ResourceId = "LLS:ESV", Version = "2024-01-01", Offset = 100, Length = 20 } } },
			});
			await context.Api.UpdateCurrentResourcesAsync(CancellationToken.None);
			// Exactly one anchor must be updated. The context's text range batch echoes the same
			// offset and length, so the anchor stays at 100 to 120.
			Assert.Equal(1, await context.Api.UpdateAnchorsAsync(new UpdateAnchorsSettings(), CancellationToken.None));

			// The requested range 110 to 160 overlaps the highlight at 100 to 120 but does not
			// contain its start. The markup is expected to report the note's full offset 100 and
			// length 20, not the overlapping part.
			var markup = await context.CallAsync<GetNotesMarkupResponseDto>("getNotesMarkup", new GetNotesMarkupRequestDto
			{
				Resource = new NotesResourceDto { Id = "LLS:ESV", Version = "2024-01-01" },
				Ranges = new[] { new NotesMarkupRangeDto { Offset = 110, Length = 50 } },
				NoteFields = new[] { NoteField.Id, NoteField.NoteKind },
			});
			var item = markup.Value.Markups.Single();
			Assert.Equal((100, 20, note.Id), (item.Offset.Value, item.Length.Value, item.NoteId));
			Assert.Equal(NoteKind.Highlight, markup.Value.Notes.Single().NoteKind);

			// paging from a start offset inside the highlight still finds it
			var following = await context.CallAsync<GetNotesMarkupResponseDto>("getNotesMarkup", new GetNotesMarkupRequestDto
			{
				Resource = new NotesResourceDto { Id = "LLS:ESV", Version = "2024-01-01" },
				StartOffset = 110,
			});
			Assert.Equal(note.Id, following.Value.Markups.Single().NoteId);
		}

		[Fact]
		public async Task NoteStyleStatusesAndStyleChange()
		{
			using var context = new NotesTestContext();
			var yellow = Style(NoteColor.Yellow, NoteHighlight.Highlight);
			var blue = Style(NoteColor.Blue, NoteHighlight.Underline);
			var note = await context.CreateNoteAsync(new NoteDto { Style = yellow });
			await context.CreateNoteAsync(new NoteDto { Style = yellow });

			var before = await context.CallAsync<GetNoteStyleStatusesResponseDto>("getNoteStyleStatuses", new GetNoteStyleStatusesRequestDto { Styles = new[] { yellow, blue } });
			// Statuses come back in request order: two notes with the yellow style and none with
			// blue.
			Assert.Equal(new int?[] { 2, 0 }, before.Value.Statuses.Select(x => x.NoteCount));

			// One change entry moves every note that has the old style, so both yellow notes are
			// expected to turn blue.
			var change = await context.CallAsync<ChangeNoteStylesResponseDto>("changeNoteStyles", new ChangeNoteStylesRequestDto { Changes = new[] { new NoteStyleChangeDto { Old = yellow, New = blue } } });
			Assert.True(change.IsSuccess);
			var after = await context.CallAsync<GetNoteStyleStatusesResponseDto>("getNoteStyleStatuses", new GetNoteStyleStatusesRequestDto { Styles = new[] { yellow, blue } });
			Assert.Equal(new int?[] { 0, 2 }, after.Value.Statuses.Select(x => x.NoteCount));
			var got = await context.CallAsync<GetNotesResponseDto>("getNotes", new GetNotesRequestDto { Ids = new[] { note.Id } });
			Assert.Equal(NoteColor.Blue, got.Value.Results.Single().Value.Style.Color);
		}

		static NoteStyleDto Style(NoteColor color, NoteHighlight highlight) => new NoteStyleDto { Indicator = NoteIndicator.Box, Color = color, Highlight = highlight };
	}
}
