// Stands in for Torbevex.FacilitySync's DTO interfaces (outside library): the views of sync items and sync responses that Torbevex.NotesApi.v1's generated DTOs implement.
using System.Collections.Generic;
using Facility.Core;
using Newtonsoft.Json.Linq;

namespace Torbevex.FacilitySync
{
	/// <summary>
	/// A sync item: its ID, its sync data, and whether its content equals another's.
	/// </summary>
	public interface IFacilitySyncItemDto
	{
		string Id { get; }

		IFacilitySyncItemDataDto Sync { get; }

		bool IsContentEquivalentTo(IFacilitySyncItemDto syncItem);
	}

	/// <summary>
	/// The sync data of an item.
	/// </summary>
	public interface IFacilitySyncItemDataDto
	{
		bool? IsDeleted { get; }

		string Modified { get; }

		long? RevisionNumber { get; }

		string User { get; }

		int? Epoch { get; }

		JObject Extra { get; }
	}

	public interface IFacilityGetSyncServerInfoResponseDto
	{
		string ServerId { get; }

		IReadOnlyList<IFacilitySyncServerInfoDto> Previous { get; }
	}

	public interface IFacilitySyncServerInfoDto
	{
		string ServerId { get; }

		int? Epoch { get; }
	}

	public interface IFacilityGetSyncItemsResponseDto
	{
		IReadOnlyList<ServiceResult<IFacilitySyncItemDto>> Results { get; }
	}

	public interface IFacilityCreateSyncItemsResponseDto
	{
		IReadOnlyList<ServiceResult<IFacilitySyncItemDto>> Results { get; }
	}

	public interface IFacilitySyncUpResponseDto
	{
		string UploadId { get; }
	}

	public interface IFacilitySyncDownResponseDto
	{
		string Milestone { get; }

		bool? Partial { get; }

		IReadOnlyList<IFacilitySyncItemDto> Items { get; }

		IReadOnlyList<IFacilitySyncUploadDto> Uploads { get; }

		IReadOnlyList<string> Requests { get; }
	}

	public interface IFacilitySyncUploadDto
	{
		string UploadId { get; }

		IReadOnlyList<IFacilitySyncUploadItemDto> Items { get; }
	}

	/// <summary>
	/// The outcome of one uploaded item: a success, a conflict or an error.
	/// </summary>
	public interface IFacilitySyncUploadItemDto
	{
		string ItemId { get; }

		IFacilitySyncSuccessDto Success { get; }

		IFacilitySyncConflictDto Conflict { get; }

		ServiceErrorDto Error { get; }
	}

	public interface IFacilitySyncSuccessDto
	{
		long? RevisionNumber { get; }

		int? Epoch { get; }
	}

	public interface IFacilitySyncConflictDto
	{
		IFacilitySyncItemDto Recommended { get; }
	}
}
