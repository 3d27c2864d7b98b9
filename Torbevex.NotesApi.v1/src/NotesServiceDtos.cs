using System;
using System.Collections.Generic;
using System.Linq;
using System.CodeDom.Compiler;
using Facility.Core;
using Torbevex.FacilitySync;
using Newtonsoft.Json;

#region Enumerations

namespace Torbevex.NotesApi.v1
{
	/// <summary>
	/// The kind of NoteAnchor.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	[JsonConverter(typeof(NoteAnchorKindJsonConverter))]
	public partial struct NoteAnchorKind : IEquatable<NoteAnchorKind>
	{
		/// <summary>
		/// Converts the code to its string representation.
		/// </summary>
		public override string ToString() => m_value ?? "";

		/// <summary>
		/// Determines if two enumeration values of the same type are equal.
		/// </summary>
		public bool Equals(NoteAnchorKind other) => StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());
		
		/// <summary>
		/// Determines if an object is equal to this enumeration.
		/// </summary>
		public override bool Equals(object obj) => obj is NoteAnchorKind && Equals((NoteAnchorKind) obj);
		
		/// <summary>
		/// Gets a hash code for the value.
		/// </summary>
		public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());
		
		/// <summary>
		/// Determines if two values are equal.
		/// </summary>
		public static bool operator ==(NoteAnchorKind left, NoteAnchorKind right) => left.Equals(right);
		
		/// <summary>
		/// Determines if two values are not equal.
		/// </summary>
		public static bool operator !=(NoteAnchorKind left, NoteAnchorKind right) => !left.Equals(right);
		
		/// <summary>
		/// Determines if the value is well known.
		/// </summary>
		public bool IsDefined() => s_values.Contains(this);

		/// <summary>
		/// Gets the well-known values for this enumeration type.
		/// </summary>
		public static IReadOnlyList<NoteAnchorKind> GetValues() => s_values;
		
		public sealed class NoteAnchorKindJsonConverter : ServiceEnumJsonConverter<NoteAnchorKind>
		{
			protected override NoteAnchorKind CreateCore(string value) => new NoteAnchorKind(value);
		}
		
		/// <summary>
		/// Creates a new instance of the <see cref="NoteAnchorKind"/> class.
		/// </summary>
		/// <remarks>
		/// Use this constructor to create an instance that is not one of the well known values.
		/// </remarks>
		public NoteAnchorKind(string value)
		{
			m_value = value;
		}

		/// <summary>
		/// The unanchored value.
		/// </summary>
		public static readonly NoteAnchorKind Unanchored = new NoteAnchorKind("unanchored");

		/// <summary>
		/// The reference value.
		/// </summary>
		public static readonly NoteAnchorKind Reference = new NoteAnchorKind("reference");

		/// <summary>
		/// The headword value.
		/// </summary>
		public static readonly NoteAnchorKind Headword = new NoteAnchorKind("headword");

		/// <summary>
		/// The textRange value.
		/// </summary>
		public static readonly NoteAnchorKind TextRange = new NoteAnchorKind("textRange");

		/// <summary>
		/// The workflow value.
		/// </summary>
		public static readonly NoteAnchorKind Workflow = new NoteAnchorKind("workflow");

		/// <summary>
		/// The guide value.
		/// </summary>
		public static readonly NoteAnchorKind Guide = new NoteAnchorKind("guide");

		private readonly string m_value;
		private static readonly NoteAnchorKind[] s_allValues =
		{
			Unanchored,
			Reference,
			Headword,
			TextRange,
			Workflow,
			Guide,
		};
		private static readonly System.Collections.ObjectModel.ReadOnlyCollection<NoteAnchorKind> s_values = new System.Collections.ObjectModel.ReadOnlyCollection<NoteAnchorKind>(s_allValues);
	}
}
#endregion

#region Request/Response Objects

namespace Torbevex.NotesApi.v1
{
	/// <summary>
	/// Gets Notes that match search criteria.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GetNotesMarkupRequestDto
		: ServiceDto<GetNotesMarkupRequestDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="GetNotesMarkupRequestDto"/> class.
		/// </summary>
		public GetNotesMarkupRequestDto()
			: base()
		{
		}

		/// <summary>
		/// determines if another instance is equivalent to this one
		/// </summary>
		public override bool IsEquivalentTo(GetNotesMarkupRequestDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentDtos(this.Resource, other.Resource)
				&& ServiceDataUtility.AreEquivalentFieldValues(this.Ranges, other.Ranges)
				&& ServiceDataUtility.AreEquivalentFieldValues(this.NoteFields, other.NoteFields)
				&& this.Next == other.Next
				&& this.StartOffset == other.StartOffset
				&& this.Backward == other.Backward
				&& this.ExcludeMilestones == other.ExcludeMilestones
				&& this.Limit == other.Limit
				&& ServiceDataUtility.AreEquivalentDtos(this.AnchorSettings, other.AnchorSettings)
				&& ServiceDataUtility.AreEquivalentFieldValues(this.Sources, other.Sources);
		}

		/// <summary>
		/// resource to search
		/// </summary>
		public NotesResourceDto Resource { get; set; }

		/// <summary>
		/// optional byte offset ranges within resources to search
		/// </summary>
		public IReadOnlyList<NotesMarkupRangeDto> Ranges { get; set; }

		/// <summary>
		/// note fields to include in response
		/// </summary>
		public IReadOnlyList<NoteField> NoteFields { get; set; }

		/// <summary>
		/// optional cursor for getting the next set of results
		/// </summary>
		public string Next { get; set; }

		/// <summary>
		/// byte offset of first result
		/// </summary>
		public int? StartOffset { get; set; }

		/// <summary>
		/// search backward from startOffset
		/// </summary>
		public bool? Backward { get; set; }

		/// <summary>
		/// exclude milestone anchors
		/// </summary>
		[Obsolete]
		public bool? ExcludeMilestones { get; set; }

		/// <summary>
		/// maximum number of results to return
		/// </summary>
		public int? Limit { get; set; }

		/// <summary>
		/// settings for how anchors are found
		/// </summary>
		public NoteAnchorSettingsDto AnchorSettings { get; set; }

		/// <summary>
		/// selector to restrict results
		/// </summary>
		public IReadOnlyList<NotesMarkupSource> Sources { get; set; }
	}

	/// <summary>
	/// Gets matching notes and markup info.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GetNotesMarkupResponseDto
		: ServiceDto<GetNotesMarkupResponseDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="GetNotesMarkupResponseDto"/> class.
		/// </summary>
		public GetNotesMarkupResponseDto()
			: base()
		{
		}

		/// <summary>
		/// determines if another instance is equivalent to this one
		/// </summary>
		public override bool IsEquivalentTo(GetNotesMarkupResponseDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentFieldValues(this.Markups, other.Markups)
				&& ServiceDataUtility.AreEquivalentFieldValues(this.Notes, other.Notes)
				&& this.More == other.More
				&& this.Next == other.Next;
		}

		/// <summary>
		/// markup attached to notes
		/// </summary>
		public IReadOnlyList<NotesMarkupDto> Markups { get; set; }

		/// <summary>
		/// notes matching the search
		/// </summary>
		public IReadOnlyList<NoteDto> Notes { get; set; }

		/// <summary>
		/// whether more results are available
		/// </summary>
		public bool? More { get; set; }

		/// <summary>
		/// optional cursor for getting the next set of results
		/// </summary>
		public string Next { get; set; }
	}

	/// <summary>
	/// Gets Note objects by ID.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GetNotesRequestDto
		: ServiceDto<GetNotesRequestDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="GetNotesRequestDto"/> class.
		/// </summary>
		public GetNotesRequestDto()
			: base()
		{
		}

		/// <summary>
		/// determines if another instance is equivalent to this one
		/// </summary>
		public override bool IsEquivalentTo(GetNotesRequestDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentFieldValues(this.Ids, other.Ids)
				&& ServiceDataUtility.AreEquivalentFieldValues(this.NoteFields, other.NoteFields)
				&& ServiceDataUtility.AreEquivalentDtos(this.AnchorSettings, other.AnchorSettings);
		}

		/// <summary>
		/// note IDs
		/// </summary>
		public IReadOnlyList<string> Ids { get; set; }

		/// <summary>
		/// note fields to include in response
		/// </summary>
		public IReadOnlyList<NoteField> NoteFields { get; set; }

		/// <summary>
		/// settings for how anchors are found
		/// </summary>
		public NoteAnchorSettingsDto AnchorSettings { get; set; }
	}

	/// <summary>
	/// Gets Notes by ID.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GetNotesResponseDto
		: ServiceDto<GetNotesResponseDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="GetNotesResponseDto"/> class.
		/// </summary>
		public GetNotesResponseDto()
			: base()
		{
		}

		/// <summary>
		/// determines if another instance is equivalent to this one
		/// </summary>
		public override bool IsEquivalentTo(GetNotesResponseDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentFieldValues(this.Results, other.Results);
		}

		/// <summary>
		/// any notes that could be retrieved
		/// </summary>
		public IReadOnlyList<ServiceResult<NoteDto>> Results { get; set; }
	}

	/// <summary>
	/// Gets statuses for NoteStyles.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GetNoteStyleStatusesRequestDto
		: ServiceDto<GetNoteStyleStatusesRequestDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="GetNoteStyleStatusesRequestDto"/> class.
		/// </summary>
		public GetNoteStyleStatusesRequestDto()
			: base()
		{
		}

		/// <summary>
		/// determines if another instance is equivalent to this one
		/// </summary>
		public override bool IsEquivalentTo(GetNoteStyleStatusesRequestDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentFieldValues(this.Styles, other.Styles);
		}

		/// <summary>
		/// note styles to get statuses for
		/// </summary>
		public IReadOnlyList<NoteStyleDto> Styles { get; set; }
	}

	/// <summary>
	/// Gets statuses for NoteStyles.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GetNoteStyleStatusesResponseDto
		: ServiceDto<GetNoteStyleStatusesResponseDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="GetNoteStyleStatusesResponseDto"/> class.
		/// </summary>
		public GetNoteStyleStatusesResponseDto()
			: base()
		{
		}

		/// <summary>
		/// determines if another instance is equivalent to this one
		/// </summary>
		public override bool IsEquivalentTo(GetNoteStyleStatusesResponseDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentFieldValues(this.Statuses, other.Statuses);
		}

		/// <summary>
		/// note style statuses
		/// </summary>
		public IReadOnlyList<NoteStyleStatusDto> Statuses { get; set; }
	}

	/// <summary>
	/// Gets ISyncableItemSet objects by ID.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GetSyncItemsRequestDto
		: ServiceDto<GetSyncItemsRequestDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="GetSyncItemsRequestDto"/> class.
		/// </summary>
		public GetSyncItemsRequestDto()
			: base()
		{
		}

		/// <summary>
		/// determines if another instance is equivalent to this one
		/// </summary>
		public override bool IsEquivalentTo(GetSyncItemsRequestDto other)
		{
			return other != null
				&& this.ServerId == other.ServerId
				&& this.ClientId == other.ClientId
				&& this.Schema == other.Schema
				&& ServiceDataUtility.AreEquivalentFieldValues(this.ItemIds, other.ItemIds);
		}

		/// <summary>
		/// the ID of the last server this client has known
		/// </summary>
		public string ServerId { get; set; }

		/// <summary>
		/// the ID of the client during the latest sync that the client knows about
		/// </summary>
		public string ClientId { get; set; }

		/// <summary>
		/// the schema version of the sync items to return; will default to the latest version
		/// </summary>
		public int? Schema { get; set; }

		/// <summary>
		/// the IDs of the items to return
		/// </summary>
		public IReadOnlyList<string> ItemIds { get; set; }
	}

	/// <summary>
	/// Gets ISyncableItemSet objects by ID.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GetSyncItemsResponseDto
		: ServiceDto<GetSyncItemsResponseDto>
		, IFacilityGetSyncItemsResponseDto
	{

		IReadOnlyList<ServiceResult<IFacilitySyncItemDto>> IFacilityGetSyncItemsResponseDto.Results => Results.Select(x => x.Cast<IFacilitySyncItemDto>()).ToList();
		/// <summary>
		/// Creates a new instance of the <see cref="GetSyncItemsResponseDto"/> class.
		/// </summary>
		public GetSyncItemsResponseDto()
			: base()
		{
		}

		/// <summary>
		/// determines if another instance is equivalent to this one
		/// </summary>
		public override bool IsEquivalentTo(GetSyncItemsResponseDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentFieldValues(this.Results, other.Results);
		}

		/// <summary>
		/// a sync item for each ID that could be retrieved
		/// </summary>
		public IReadOnlyList<ServiceResult<SyncItemDto>> Results { get; set; }
	}

	/// <summary>
	/// Gets ISyncableServerInfo objects.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GetSyncServerInfoRequestDto
		: ServiceDto<GetSyncServerInfoRequestDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="GetSyncServerInfoRequestDto"/> class.
		/// </summary>
		public GetSyncServerInfoRequestDto()
			: base()
		{
		}

		/// <summary>
		/// determines if another instance is equivalent to this one
		/// </summary>
		public override bool IsEquivalentTo(GetSyncServerInfoRequestDto other)
		{
			return other != null
				&& this.ClientId == other.ClientId
				&& this.Schema == other.Schema;
		}

		/// <summary>
		/// ID for the client to use to identify the server with caching
		/// </summary>
		public string ClientId { get; set; }

		/// <summary>
		/// the schema version of the data to get; defaults to latest
		/// </summary>
		public int? Schema { get; set; }
	}

	/// <summary>
	/// Gets ISyncableServerInfo objects.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GetSyncServerInfoResponseDto
		: ServiceDto<GetSyncServerInfoResponseDto>
		, IFacilityGetSyncServerInfoResponseDto
	{
		IReadOnlyList<IFacilitySyncServerInfoDto> IFacilityGetSyncServerInfoResponseDto.Previous => Previous;

		/// <summary>
		/// Creates a new instance of the <see cref="GetSyncServerInfoResponseDto"/> class.
		/// </summary>
		public GetSyncServerInfoResponseDto()
			: base()
		{
		}

		/// <summary>
		/// determines if another instance is equivalent to this one
		/// </summary>
		public override bool IsEquivalentTo(GetSyncServerInfoResponseDto other)
		{
			return other != null
				&& this.ServerId == other.ServerId
				&& ServiceDataUtility.AreEquivalentFieldValues(this.Previous, other.Previous);
		}

		/// <summary>
		/// the identifier of the current server, which changes every time the server is updated
		/// </summary>
		public string ServerId { get; set; }

		/// <summary>
		/// previous server information for future use; only populated if clientId was provided
		/// </summary>
		public IReadOnlyList<SyncServerInfoDto> Previous { get; set; }
	}
}
#endregion
