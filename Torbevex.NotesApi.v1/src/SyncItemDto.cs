using System.CodeDom.Compiler;
using Facility.Core;
using Facility.Core.Http;
using Torbevex.FacilitySync;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using static Facility.Core.ServiceDataUtility;

namespace Torbevex.NotesApi.v1
{
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class SyncItemDto : ServiceDto<SyncItemDto>, IFacilitySyncItemDto
	{
		IFacilitySyncItemDataDto IFacilitySyncItemDto.Sync => Sync;

		public bool IsContentEquivalentTo(IFacilitySyncItemDto syncItem)
		{
			var syncItem2 = syncItem as SyncItemDto;
			return syncItem2 != null && SyncItemUtility.GetContent(this).IsEquivalentTo(SyncItemUtility.GetContent(syncItem2));
		}

		public SyncItemDto()
		{
		}

		public string Id { get; set; }

		public SyncDataDto Sync { get; set; }

		public NoteHeadingDto NoteHeading { get; set; }

		public NoteContentDto NoteContent { get; set; }

		public NoteStyleDto NoteStyle { get; set; }

		public NoteAnchorsDto NoteAnchors { get; set; }

		public NoteTagsDto NoteTags { get; set; }

		public NotePlacementDto NotePlacement { get; set; }

		public NoteLabelsDto NoteLabels { get; set; }

		public NoteClippingDto NoteClipping { get; set; }

		public NotebookHeadingDto NotebookHeading { get; set; }

		public override bool IsEquivalentTo(SyncItemDto other)
		{
			return other != null && Id == other.Id && AreEquivalentDtos(Sync, other.Sync) && AreEquivalentDtos(NoteHeading, other.NoteHeading) && AreEquivalentDtos(NoteContent, other.NoteContent) && AreEquivalentDtos(NoteStyle, other.NoteStyle) && AreEquivalentDtos(NoteAnchors, other.NoteAnchors) && AreEquivalentDtos(NoteTags, other.NoteTags) && AreEquivalentDtos(NotePlacement, other.NotePlacement) && AreEquivalentDtos(NoteLabels, other.NoteLabels) && AreEquivalentDtos(NoteClipping, other.NoteClipping) && AreEquivalentDtos(NotebookHeading, other.NotebookHeading);
		}
	}
}
