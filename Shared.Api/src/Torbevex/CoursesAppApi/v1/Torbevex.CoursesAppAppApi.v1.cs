using Facility.Core;
using Newtonsoft.Json;

namespace Torbevex.CoursesAppApi.v1
{
	/// <summary>
	/// Crash in managed code
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class CrashInManagedCodeRequestDto : ServiceDto<CrashInManagedCodeRequestDto>
	{
		/// <summary>
		/// Creates an empty <see cref="CrashInManagedCodeRequestDto"/>.
		/// </summary>
		public CrashInManagedCodeRequestDto()
		{
		}

		/// <summary>
		/// message
		/// </summary>
		public string Message { get; set; }

		/// <inheritdoc />
		public override bool IsEquivalentTo(CrashInManagedCodeRequestDto other)
		{
			// Equivalence compares by value, field by field, unlike reference equality; a null
			// argument is never equivalent, and two null Message values count as equal.
			return other is object &&
				Message == other.Message;
		}
	}

	/// <summary>
	/// Crash in managed code
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class CrashInManagedCodeResponseDto : ServiceDto<CrashInManagedCodeResponseDto>
	{
		/// <summary>
		/// Creates an empty <see cref="CrashInManagedCodeResponseDto"/>.
		/// </summary>
		public CrashInManagedCodeResponseDto()
		{
		}

		/// <inheritdoc />
		public override bool IsEquivalentTo(CrashInManagedCodeResponseDto other)
		{
			// With no fields to compare, any non-null instance of this type is equivalent to any
			// other.
			return other is object;
		}
	}

	/// <summary>
	/// Crash in native code
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class CrashInNativeCodeRequestDto : ServiceDto<CrashInNativeCodeRequestDto>
	{
		/// <summary>
		/// Creates an empty <see cref="CrashInNativeCodeRequestDto"/>.
		/// </summary>
		public CrashInNativeCodeRequestDto()
		{
		}

		/// <summary>
		/// message
		/// </summary>
		public string Message { get; set; }

		/// <inheritdoc />
		public override bool IsEquivalentTo(CrashInNativeCodeRequestDto other)
		{
			// Same rule as the managed crash request: a null argument fails, and Message is
			// compared with ordinal string equality, so case differences matter here.
			return other is object &&
				Message == other.Message;
		}
	}

	/// <summary>
	/// Crash in native code
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class CrashInNativeCodeResponseDto : ServiceDto<CrashInNativeCodeResponseDto>
	{
		/// <summary>
		/// Creates an empty <see cref="CrashInNativeCodeResponseDto"/>.
		/// </summary>
		public CrashInNativeCodeResponseDto()
		{
		}

		/// <inheritdoc />
		public override bool IsEquivalentTo(CrashInNativeCodeResponseDto other)
		{
			// No fields, so equivalence reduces to the argument being non-null.
			return other is object;
		}
	}

	/// <summary>
	/// Initialize a user.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class InitializeUserRequestDto : ServiceDto<InitializeUserRequestDto>
	{
		/// <summary>
		/// Creates an empty <see cref="InitializeUserRequestDto"/>.
		/// </summary>
		public InitializeUserRequestDto()
		{
		}

		/// <summary>
		/// The path to the Lorvinix System
		/// </summary>
		public string LorvinixSystemPath { get; set; }

		/// <summary>
		/// The user id.
		/// </summary>
		public int? UserId { get; set; }

		/// <summary>
		/// The id of the product using the resources
		/// </summary>
		public string ProductId { get; set; }

		/// <summary>
		/// The current version of the product using the resources
		/// </summary>
		public string AppVersion { get; set; }

		/// <summary>
		/// The location of the database. This should be the fully qualified file name.
		/// </summary>
		public string DatabasePath { get; set; }

		/// <summary>
		/// The location of the licenses. This should be the fully qualified file name.
		/// </summary>
		public string LicensesPath { get; set; }

		/// <summary>
		/// The version of the licenses.
		/// </summary>
		public string LicensesVersion { get; set; }

		/// <summary>
		/// The user-agent included in web requests.
		/// </summary>
		public string UserAgent { get; set; }

		/// <summary>
		/// The consumer token.
		/// </summary>
		public string ConsumerToken { get; set; }

		/// <summary>
		/// The consumer secret.
		/// </summary>
		public string ConsumerSecret { get; set; }

		/// <summary>
		/// The access token.
		/// </summary>
		public string AccessToken { get; set; }

		/// <summary>
		/// The access secret.
		/// </summary>
		public string AccessSecret { get; set; }

		/// <summary>
		/// The guided learning api uri.
		/// </summary>
		public string GuidedLearningApiUri { get; set; }

		/// <summary>
		/// The preferences sync uri.
		/// </summary>
		public string PreferencesSyncUri { get; set; }

		/// <summary>
		/// The notes api uri.
		/// </summary>
		public string NotesApiUri { get; set; }

		/// <summary>
		/// The user event api uri.
		/// </summary>
		public string UserEventApiUri { get; set; }

		/// <summary>
		/// The current language of the app.
		/// </summary>
		public string CurrentLanguage { get; set; }

		/// <summary>
		/// The current culture of the app.
		/// </summary>
		public string CurrentCulture { get; set; }

		/// <inheritdoc />
		public override bool IsEquivalentTo(InitializeUserRequestDto other)
		{
			// Every field must match for two requests to be equivalent, including the credential
			// strings; UserId compares as a nullable int, so null equals only null and never zero.
			return other is object &&
				LorvinixSystemPath == other.LorvinixSystemPath &&
				UserId == other.UserId &&
				ProductId == other.ProductId &&
				AppVersion == other.AppVersion &&
				DatabasePath == other.DatabasePath &&
				LicensesPath == other.LicensesPath &&
				LicensesVersion == other.LicensesVersion &&
				UserAgent == other.UserAgent &&
				ConsumerToken == other.ConsumerToken &&
				ConsumerSecret == other.ConsumerSecret &&
				AccessToken == other.AccessToken &&
				AccessSecret == other.AccessSecret &&
				GuidedLearningApiUri == other.GuidedLearningApiUri &&
				PreferencesSyncUri == other.PreferencesSyncUri &&
				NotesApiUri == other.NotesApiUri &&
				UserEventApiUri == other.UserEventApiUri &&
				CurrentLanguage == other.CurrentLanguage &&
				CurrentCulture == other.CurrentCulture;
		}
	}

	/// <summary>
	/// Initialize a user.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class InitializeUserResponseDto : ServiceDto<InitializeUserResponseDto>
	{
		/// <summary>
		/// Creates an empty <see cref="InitializeUserResponseDto"/>.
		/// </summary>
		public InitializeUserResponseDto()
		{
		}

		/// <inheritdoc />
		public override bool IsEquivalentTo(InitializeUserResponseDto other)
		{
			// An empty response; any two non-null instances are equivalent.
			return other is object;
		}
	}
}
