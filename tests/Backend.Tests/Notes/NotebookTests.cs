/*
 * Checks notebook creation, lookup, paging, editing and trashing through the JSON caller. The
 * first test covers the default title and duplicate titles, a lookup that mixes found and missing
 * ids, paging with the Next token, and one edit that both renames and trashes a notebook. The
 * second test checks that paging by title neither skips nor repeats notebooks, and that the title
 * order ignores case.
 */
using System.Linq;
using System.Threading.Tasks;
using Torbevex.NotesApi.v1;
using Xunit;

namespace Backend.Tests.Notes
{
	public class NotebookTests
	{
		[Fact]
		public async Task NotebooksAreCreatedGotFoundOverTwoPagesAndEdited()
		{
			using var context = new NotesTestContext();
			var first = await context.CreateNotebookAsync("Romans");
			var second = await context.CreateNotebookAsync("Romans");
			var third = await context.CreateNotebookAsync(null);
			// A repeated title gets a " (2)" suffix, and a null title becomes "Default Notebook".
			Assert.Equal("Romans (2)", second.Title);
			Assert.Equal("Default Notebook", third.Title);

			// Results are positional; the unknown id yields a NotFound error in its own slot
			// without failing the request.
			var got = await context.CallAsync<GetNotebooksResponseDto>("getNotebooks", new GetNotebooksRequestDto { Ids = new[] { first.Id, "0123456789abcdef0123456789abcdef" } });
			Assert.Equal("Romans", got.Value.Results[0].Value.Title);
			Assert.Equal("NotFound", got.Value.Results[1].Error.Code);

			var page1 = await context.CallAsync<FindNotebooksResponseDto>("findNotebooks", new FindNotebooksRequestDto { Limit = 2 });
			var page2 = await context.CallAsync<FindNotebooksResponseDto>("findNotebooks", new FindNotebooksRequestDto { Limit = 2, Next = page1.Value.Next });
			Assert.True(page1.Value.More);
			// Without a sort, the pages are expected to list notebooks in creation order.
			Assert.Equal(new[] { first.Id, second.Id, third.Id }, page1.Value.Notebooks.Concat(page2.Value.Notebooks).Select(x => x.Id));
			Assert.False(page2.Value.More);

			var edited = await context.CallAsync<EditNotebooksResponseDto>("editNotebooks", new EditNotebooksRequestDto
			{
				Ids = new[] { third.Id },
				Operation = new NotebookOperationDto { Notebook = new NotebookDto { Title = "Psalms", IsTrashed = true }, FieldsToSet = new[] { NotebookField.Title, NotebookField.IsTrashed } },
			});
			Assert.Equal("Psalms", edited.Value.Results.Single().Value.Title);
			// Filtering on IsTrashed must return only the notebook trashed by the edit.
			var trashed = await context.CallAsync<FindNotebooksResponseDto>("findNotebooks", new FindNotebooksRequestDto { IsTrashed = true });
			Assert.Equal(new[] { third.Id }, trashed.Value.Notebooks.Select(x => x.Id));
		}

		[Fact]
		public async Task FindNotebooksByTitlePagesWithoutSkipping()
		{
			using var context = new NotesTestContext();
			foreach (var title in new[] { "b", "a", "D", "c" })
				await context.CreateNotebookAsync(title);

			var page1 = await context.CallAsync<FindNotebooksResponseDto>("findNotebooks", new FindNotebooksRequestDto { Sort = NotebookSort.Title, Limit = 2 });
			var page2 = await context.CallAsync<FindNotebooksResponseDto>("findNotebooks", new FindNotebooksRequestDto { Sort = NotebookSort.Title, Limit = 2, Next = page1.Value.Next });
			// The order a, b, c, D differs from creation order b, a, D, c, and ignores case; an
			// ordinal sort would put "D" first.
			Assert.Equal(new[] { "a", "b", "c", "D" }, page1.Value.Notebooks.Concat(page2.Value.Notebooks).Select(x => x.Title));
		}
	}
}
