using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Facility.Core;
using Newtonsoft.Json;

namespace Torbevex.CoursesCallbacksApi.v1
{
	/// <summary>
	/// Callback
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class CallbackRequestDto : ServiceDto<CallbackRequestDto>
	{
		/// <summary>
		/// Creates an empty <see cref="CallbackRequestDto"/>.
		/// </summary>
		public CallbackRequestDto()
		{
		}

		/// <summary>
		/// token
		/// </summary>
		public long? Token { get; set; }

		/// <summary>
		/// request
		/// </summary>
		public string Request { get; set; }

		/// <inheritdoc />
		public override bool IsEquivalentTo(CallbackRequestDto other)
		{
			// Token compares as a nullable long, so a missing token equals only another missing
			// token; Request is compared case-sensitively.
			return other is object &&
				Token == other.Token &&
				Request == other.Request;
		}
	}

	/// <summary>
	/// Callback
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class CallbackResponseDto : ServiceDto<CallbackResponseDto>
	{
		/// <summary>
		/// Creates an empty <see cref="CallbackResponseDto"/>.
		/// </summary>
		public CallbackResponseDto()
		{
		}

		/// <summary>
		/// token
		/// </summary>
		public long? Token { get; set; }

		/// <summary>
		/// result
		/// </summary>
		public string Result { get; set; }

		/// <inheritdoc />
		public override bool IsEquivalentTo(CallbackResponseDto other)
		{
			// A response matches only when both Token and Result agree, with the same null rules
			// as the request.
			return other is object &&
				Token == other.Token &&
				Result == other.Result;
		}
	}

	/// <summary>
	/// [enum from trackStatus]
	/// </summary>
	[JsonConverter(typeof(ClientSyncStatusJsonConverter))]
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public struct ClientSyncStatus : IEquatable<ClientSyncStatus>
	{
		/// <summary>
		/// Creates a <see cref="ClientSyncStatus"/> from the specified string.
		/// </summary>
		/// <param name="value"></param>
		public ClientSyncStatus(string value)
		{
			// Any string is accepted, including null and values outside the defined set; use
			// IsDefined to check membership. A null value prints as "" and therefore equals new
			// ClientSyncStatus(""), and also equals default(ClientSyncStatus).
			m_value = value;
		}

		/// <summary>
		/// Returns the string representation.
		/// </summary>
		public override string ToString() => m_value ?? "";

		/// <summary>
		/// Returns true iff the other value is equal.
		/// </summary>
		public bool Equals(ClientSyncStatus other) => StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());

		/// <summary>
		/// Returns true iff the other object is also a <see cref="ClientSyncStatus"/> and equal.
		/// </summary>
		public override bool Equals(object obj) => obj is ClientSyncStatus && Equals((ClientSyncStatus) obj);

		/// <summary>
		/// Returns the hash code.
		/// </summary>
		public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());

		/// <summary>
		/// Returns true iff the values are equal.
		/// </summary>
		public static bool operator ==(ClientSyncStatus left, ClientSyncStatus right) => left.Equals(right);

		/// <summary>
		/// Returns true iff the values are not equal.
		/// </summary>
		public static bool operator !=(ClientSyncStatus left, ClientSyncStatus right) => !left.Equals(right);

		/// <summary>
		/// Returns whether the value is defined.
		/// </summary>
		public bool IsDefined() => s_values.Contains(this);

		/// <summary>
		/// Returns the defined values.
		/// </summary>
		public static IReadOnlyList<ClientSyncStatus> GetValues() => s_values;

		/// <summary>
		/// Download Requested
		/// </summary>
		public static readonly ClientSyncStatus DownloadRequested = new ClientSyncStatus("downloadRequested");
		/// <summary>
		/// Upload Requested
		/// </summary>
		public static readonly ClientSyncStatus UploadRequested = new ClientSyncStatus("uploadRequested");
		/// <summary>
		/// Success
		/// </summary>
		public static readonly ClientSyncStatus Success = new ClientSyncStatus("success");

		/// <summary>
		/// This field must stay after the three static fields above, because static initializers
		/// run in textual order and moving it earlier would fill the list with default values.
		/// IsDefined matches case-insensitively, so "SUCCESS" counts as defined.
		/// </summary>
		private static readonly ReadOnlyCollection<ClientSyncStatus> s_values = new ReadOnlyCollection<ClientSyncStatus>(new[] { DownloadRequested, UploadRequested, Success });

		/// <summary>
		/// Equality and hashing both use OrdinalIgnoreCase on ToString(), so they stay consistent:
		/// "Success" and "success" are equal and hash the same.
		/// </summary>
		private readonly string m_value;

		/// <summary>
		/// JSON converter for <see cref="ClientSyncStatus"/>.
		/// </summary>
		public sealed class ClientSyncStatusJsonConverter : ServiceEnumJsonConverter<ClientSyncStatus>
		{
			/// <inheritdoc />
			protected override ClientSyncStatus CreateCore(string value) => new ClientSyncStatus(value);
		}
	}

	/// <summary>
	/// PathForResource
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GetPathForResourceRequestDto : ServiceDto<GetPathForResourceRequestDto>
	{
		/// <summary>
		/// Creates an empty <see cref="GetPathForResourceRequestDto"/>.
		/// </summary>
		public GetPathForResourceRequestDto()
		{
		}

		/// <summary>
		/// ResourceId
		/// </summary>
		public string ResourceId { get; set; }

		/// <inheritdoc />
		public override bool IsEquivalentTo(GetPathForResourceRequestDto other)
		{
			// ResourceId compares with ordinal, case-sensitive string equality.
			return other is object &&
				ResourceId == other.ResourceId;
		}
	}

	/// <summary>
	/// PathForResource
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GetPathForResourceResponseDto : ServiceDto<GetPathForResourceResponseDto>
	{
		/// <summary>
		/// Creates an empty <see cref="GetPathForResourceResponseDto"/>.
		/// </summary>
		public GetPathForResourceResponseDto()
		{
		}

		/// <summary>
		/// ResourceId
		/// </summary>
		public string ResourceId { get; set; }

		/// <summary>
		/// ResourcePath
		/// </summary>
		public string ResourcePath { get; set; }

		/// <inheritdoc />
		public override bool IsEquivalentTo(GetPathForResourceResponseDto other)
		{
			// Both the echoed ResourceId and the returned path must match for equivalence.
			return other is object &&
				ResourceId == other.ResourceId &&
				ResourcePath == other.ResourcePath;
		}
	}

	/// <summary>
	/// NoteAnchorsUpgraded
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class NoteAnchorsUpgradedRequestDto : ServiceDto<NoteAnchorsUpgradedRequestDto>
	{
		/// <summary>
		/// Creates an empty <see cref="NoteAnchorsUpgradedRequestDto"/>.
		/// </summary>
		public NoteAnchorsUpgradedRequestDto()
		{
		}

		/// <inheritdoc />
		public override bool IsEquivalentTo(NoteAnchorsUpgradedRequestDto other)
		{
			// There are no fields, so equivalence is only a null check.
			return other is object;
		}
	}

	/// <summary>
	/// NoteAnchorsUpgraded
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class NoteAnchorsUpgradedResponseDto : ServiceDto<NoteAnchorsUpgradedResponseDto>
	{
		/// <summary>
		/// Creates an empty <see cref="NoteAnchorsUpgradedResponseDto"/>.
		/// </summary>
		public NoteAnchorsUpgradedResponseDto()
		{
		}

		/// <inheritdoc />
		public override bool IsEquivalentTo(NoteAnchorsUpgradedResponseDto other)
		{
			// There are no fields, so equivalence is only a null check.
			return other is object;
		}
	}

	/// <summary>
	/// OverviewPlanInfosChanged
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class OverviewPlanInfosChangedRequestDto : ServiceDto<OverviewPlanInfosChangedRequestDto>
	{
		/// <summary>
		/// Creates an empty <see cref="OverviewPlanInfosChangedRequestDto"/>.
		/// </summary>
		public OverviewPlanInfosChangedRequestDto()
		{
		}

		/// <summary>
		/// numberChanged
		/// </summary>
		public int? NumberChanged { get; set; }

		/// <inheritdoc />
		public override bool IsEquivalentTo(OverviewPlanInfosChangedRequestDto other)
		{
			// NumberChanged is nullable, so null matches only null and is distinct from 0.
			return other is object &&
				NumberChanged == other.NumberChanged;
		}
	}

	/// <summary>
	/// OverviewPlanInfosChanged
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class OverviewPlanInfosChangedResponseDto : ServiceDto<OverviewPlanInfosChangedResponseDto>
	{
		/// <summary>
		/// Creates an empty <see cref="OverviewPlanInfosChangedResponseDto"/>.
		/// </summary>
		public OverviewPlanInfosChangedResponseDto()
		{
		}

		/// <inheritdoc />
		public override bool IsEquivalentTo(OverviewPlanInfosChangedResponseDto other)
		{
			// There are no fields, so equivalence is only a null check.
			return other is object;
		}
	}

	/// <summary>
	/// SyncClientStatusChanged
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class SyncClientStatusChangedRequestDto : ServiceDto<SyncClientStatusChangedRequestDto>
	{
		/// <summary>
		/// Creates an empty <see cref="SyncClientStatusChangedRequestDto"/>.
		/// </summary>
		public SyncClientStatusChangedRequestDto()
		{
		}

		/// <summary>
		/// ClientName
		/// </summary>
		public string ClientName { get; set; }

		/// <summary>
		/// Status
		/// </summary>
		public ClientSyncStatus? Status { get; set; }

		/// <inheritdoc />
		public override bool IsEquivalentTo(SyncClientStatusChangedRequestDto other)
		{
			// Status is a nullable struct: the first clause requires both to be null or both set,
			// and then Equals compares case-insensitively through ClientSyncStatus. ClientName,
			// unlike Status, is compared case-sensitively.
			return other is object &&
				ClientName == other.ClientName &&
				(Status == null) == (other.Status == null) && (Status == null || Status.Equals(other.Status));
		}
	}

	/// <summary>
	/// SyncClientStatusChanged
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class SyncClientStatusChangedResponseDto : ServiceDto<SyncClientStatusChangedResponseDto>
	{
		/// <summary>
		/// Creates an empty <see cref="SyncClientStatusChangedResponseDto"/>.
		/// </summary>
		public SyncClientStatusChangedResponseDto()
		{
		}

		/// <inheritdoc />
		public override bool IsEquivalentTo(SyncClientStatusChangedResponseDto other)
		{
			// There are no fields, so equivalence is only a null check.
			return other is object;
		}
	}

	/// <summary>
	/// Unauthorized
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class UnauthorizedRequestDto : ServiceDto<UnauthorizedRequestDto>
	{
		/// <summary>
		/// Creates an empty <see cref="UnauthorizedRequestDto"/>.
		/// </summary>
		public UnauthorizedRequestDto()
		{
		}

		/// <summary>
		/// ClientName
		/// </summary>
		public string ClientName { get; set; }

		/// <inheritdoc />
		public override bool IsEquivalentTo(UnauthorizedRequestDto other)
		{
			// ClientName compares with ordinal, case-sensitive string equality.
			return other is object &&
				ClientName == other.ClientName;
		}
	}

	/// <summary>
	/// Unauthorized
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class UnauthorizedResponseDto : ServiceDto<UnauthorizedResponseDto>
	{
		/// <summary>
		/// Creates an empty <see cref="UnauthorizedResponseDto"/>.
		/// </summary>
		public UnauthorizedResponseDto()
		{
		}

		/// <inheritdoc />
		public override bool IsEquivalentTo(UnauthorizedResponseDto other)
		{
			// There are no fields, so equivalence is only a null check.
			return other is object;
		}
	}
}
