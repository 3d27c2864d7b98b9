/*
 * Exercises note creation, retrieval, search, editing, paging and tag autocomplete through the
 * JSON caller of NotesTestContext. Tests create notes and notebooks with the context helpers, then
 * compare the ids, tags and facets that the requests return. The paging tests pass NextNoteKey
 * from the first page as the Start of the second, so the two pages must join without gaps or
 * repeats. Reference order depends on the context's library, which uses a reference's raw text, as
 * UTF-8 bytes, as its sort key.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Torbevex.NotesApi.v1;
using Xunit;

namespace Backend.Tests.Notes
{
	public class NoteTests
	{
		[Fact]
		public async Task NotesAreCreatedWithTagAndAnchorGotFoundAndEdited()
		{
			using var context = new NotesTestContext();
			var notebook = await context.CreateNotebookAsync("Romans");
			var note = await context.CreateNoteAsync(new NoteDto
			{
				Content = new NoteContentDto { RichText = "<p>Grace and peace</p>" },
				Tags = new[] { Tag("Grace") },
				Anchors = new[] { new NoteAnchorDto { Reference = new NoteAnchorReferenceDto { Raw = "bible.45.1.7" } } },
				Placement = new NotePlacementDto { NotebookId = notebook.Id },
			});
			// An unrelated second note shows that the search below filters rather than returning
			// everything.
			await context.CreateNoteAsync(new NoteDto { Content = new NoteContentDto { RichText = "<p>Other</p>" } });

			var got = await context.CallAsync<GetNotesResponseDto>("getNotes", new GetNotesRequestDto { Ids = new[] { note.Id } });
			var gotNote = got.Value.Results.Single().Value;
			Assert.Equal("Grace", gotNote.Tags.Single().Plain.Text);
			Assert.Equal("bible.45.1.7", gotNote.Anchors.Single().Reference.Raw);
			Assert.Equal(notebook.Id, gotNote.Placement.NotebookId);

			// The query "PEACE" must match "Grace and peace", so text search is expected to ignore
			// case; NoteTotalField asks for the total count.
			var found = await context.CallAsync<FindNotesResponseDto>("findNotes", new FindNotesRequestDto { Query = "PEACE", NoteTotalField = true,
				Facets = new[] { new NoteFacetRequestDto { Field = NoteFacetField.Tag }, new NoteFacetRequestDto { Field = NoteFacetField.Created } } });
			Assert.Equal(new[] { note.Id }, found.Value.Notes.Select(x => x.Id));
			Assert.Equal(1, found.Value.NoteTotal);
			Assert.Equal("Grace", found.Value.Facets[0].Terms.Single().Value);
			// The created facet puts the new note in a "today" bucket, with its display label
			// given separately from its value.
			Assert.Equal(("today", "Today", 1), (found.Value.Facets[1].Terms[0].Value, found.Value.Facets[1].Terms[0].Label, found.Value.Facets[1].Terms[0].Count.Value));

			var edited = await context.CallAsync<EditNotesResponseDto>("editNotes", new EditNotesRequestDto
			{
				Ids = new[] { note.Id },
				Operation = new NoteOperationDto { TagsToAdd = new[] { Tag("Peace") }, TagsToRemove = new[] { Tag("grace") } },
			});
			Assert.Equal(new[] { "Peace" }, edited.Value.Results.Single().Value.Tags.Select(x => x.Plain.Text));
			var byTag = await context.CallAsync<FindNotesResponseDto>("findNotes", new FindNotesRequestDto { Filters = new[] { new NoteFacetFilterDto { Field = NoteFacetField.Tag, Value = "peace" } } });
			Assert.Equal(new[] { note.Id }, byTag.Value.Notes.Select(x => x.Id));
		}

		[Fact]
		public async Task FindNotesPagesByPlacement()
		{
			using var context = new NotesTestContext();
			var notebook = await context.CreateNotebookAsync("Psalms");
			var ids = new List<string>();
			foreach (var text in new[] { "one", "two", "three" })
				ids.Add((await context.CreateNoteAsync(new NoteDto { Content = new NoteContentDto { RichText = $"<p>{text}</p>" }, Placement = new NotePlacementDto { NotebookId = notebook.Id } })).Id);
			// Moving the third note to the start makes the placement order ids[2], ids[0], ids[1],
			// which the two pages together must follow.
			await context.CallAsync<EditNotesResponseDto>("editNotes", new EditNotesRequestDto { Ids = new[] { ids[2] }, Operation = new NoteOperationDto { Move = new NoteMoveOperationDto { ToStart = true } } });

			var page1 = await context.CallAsync<FindNotesResponseDto>("findNotes", new FindNotesRequestDto { Sort = NoteSort.Placement, NoteLimit = 2 });
			var page2 = await context.CallAsync<FindNotesResponseDto>("findNotes", new FindNotesRequestDto { Sort = NoteSort.Placement, NoteLimit = 2, Start = new FindNotesStartDto { NoteKey = page1.Value.NextNoteKey } });
			Assert.Equal(new[] { ids[2], ids[0], ids[1] }, page1.Value.Notes.Concat(page2.Value.Notes).Select(x => x.Id));
		}

		[Fact]
		public async Task FindNotesPagesByReference()
		{
			using var context = new NotesTestContext();
			var romans = await context.CreateNoteAsync(new NoteDto { Anchors = new[] { new NoteAnchorDto { Reference = new NoteAnchorReferenceDto { Raw = "bible.45.1.7" } } } });
			var genesis = await context.CreateNoteAsync(new NoteDto { Anchors = new[] { new NoteAnchorDto { Reference = new NoteAnchorReferenceDto { Raw = "bible.1.1.1" } } } });
			await context.CreateNoteAsync(new NoteDto { Content = new NoteContentDto { RichText = "<p>unanchored</p>" } });
			// Anchors are updated before sorting by reference. The test then expects the
			// unanchored note to be left out, giving a total of two and no further page.
			await context.Api.UpdateAnchorsAsync(new Torbevex.NotesApi.Core.UpdateAnchorsSettings(), System.Threading.CancellationToken.None);

			var page1 = await context.CallAsync<FindNotesResponseDto>("findNotes", new FindNotesRequestDto { Sort = NoteSort.Reference, NoteLimit = 1, NoteTotalField = true });
			var page2 = await context.CallAsync<FindNotesResponseDto>("findNotes", new FindNotesRequestDto { Sort = NoteSort.Reference, NoteLimit = 1, Start = new FindNotesStartDto { NoteKey = page1.Value.NextNoteKey } });
			// By sort key, "bible.1.1.1" precedes "bible.45.1.7" because their first differing
			// bytes are '1' and '4', so genesis comes first.
			Assert.Equal(new[] { genesis.Id, romans.Id }, page1.Value.Notes.Concat(page2.Value.Notes).Select(x => x.Id));
			Assert.Equal(2, page1.Value.NoteTotal);
			Assert.False(page2.Value.MoreNotes);
		}

		[Fact]
		public async Task InvalidRequestIsAnsweredWithServiceError()
		{
			using var context = new NotesTestContext();
			var result = await context.CallAsync<CreateNotesResponseDto>("createNotes", new CreateNotesRequestDto
			{
				Notes = new[] { new NoteDto { Content = new NoteContentDto { RichText = "<p>unclosed" } }, new NoteDto { Placement = new NotePlacementDto { NotebookId = "0123456789abcdef0123456789abcdef" } } },
			});
			// Results line up with the request's notes by index. The unclosed paragraph fails XML
			// validation as InvalidRequest, and the unknown notebook id fails as NotFound, each
			// reported on its own.
			Assert.Equal("InvalidRequest", result.Value.Results[0].Error.Code);
			Assert.Equal("NotFound", result.Value.Results[1].Error.Code);
			// An empty syncDown request is expected to fail as a whole rather than per item.
			var sync = await context.CallAsync<SyncDownResponseDto>("syncDown", new SyncDownRequestDto());
			Assert.Equal("InvalidRequest", sync.Error.Code);
		}

		[Fact]
		public async Task TagsAreAutocompletedMostUsedFirst()
		{
			using var context = new NotesTestContext();
			await context.CreateNoteAsync(new NoteDto { Tags = new[] { Tag("Prayer"), Tag("Praise") } });
			await context.CreateNoteAsync(new NoteDto { Tags = new[] { Tag("Praise"), Tag("Psalm") } });

			var result = await context.CallAsync<AutocompleteTagsResponseDto>("autocompleteTags", new AutocompleteTagsRequestDto { Text = "pra" });
			// "Praise" is on two notes and "Prayer" on one, so the more used tag comes first;
			// "Psalm" does not start with "pra" and is left out.
			Assert.Equal(new[] { "Praise", "Prayer" }, result.Value.Tags.Select(x => x.Plain.Text));
		}

		static NoteTagDto Tag(string text) => new NoteTagDto { Plain = new NoteTagPlainDto { Text = text } };
	}
}
