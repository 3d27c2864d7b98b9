using System.ComponentModel.DataAnnotations;

namespace Torbevex.NotesApi.Core.Data
{
	/// <summary>
	/// Validates an account ID.
	/// </summary>
	public sealed class AccountIdAttribute : RegularExpressionAttribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="AccountIdAttribute"/> class.
		/// </summary>
		public AccountIdAttribute()
			: base(@"^[1-9][0-9]{0,9}$")
		{
		}
	}

	/// <summary>
	/// Validates an all-ASCII string.
	/// </summary>
	public sealed class AsciiAttribute : RegularExpressionAttribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="AsciiAttribute"/> class.
		/// </summary>
		public AsciiAttribute()
			: base(@"^[\u0000-\u007F]*$")
		{
		}
	}

	/// <summary>
	/// Validates a client ID.
	/// </summary>
	public sealed class ClientIdAttribute : RegularExpressionAttribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ClientIdAttribute"/> class.
		/// </summary>
		public ClientIdAttribute()
			: base(@"^[0-9a-z-]{1,50}$")
		{
		}
	}

	/// <summary>
	/// Validates a UTC date/time.
	/// </summary>
	public sealed class DateTimeUtcAttribute : RegularExpressionAttribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DateTimeUtcAttribute"/> class.
		/// </summary>
		public DateTimeUtcAttribute()
			: base(@"^[1-2][0-9]{3}-[0-9]{2}-[0-9]{2}T[0-9]{2}:[0-9]{2}:[0-9]{2}Z$")
		{
		}
	}

	/// <summary>
	/// Validates an external ID.
	/// </summary>
	public sealed class ExternalIdAttribute : RegularExpressionAttribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ExternalIdAttribute"/> class.
		/// </summary>
		public ExternalIdAttribute()
			: base(@"^[0-9a-f]{32}$")
		{
		}
	}

	/// <summary>
	/// Validates an import ID.
	/// </summary>
	public sealed class ImportIdAttribute : RegularExpressionAttribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ImportIdAttribute"/> class.
		/// </summary>
		public ImportIdAttribute()
			: base(@"^[!-~]{1,100}$")
		{
		}
	}

	/// <summary>
	/// Validates a revision token.
	/// </summary>
	public sealed class RevisionTokenAttribute : RegularExpressionAttribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RevisionTokenAttribute"/> class.
		/// </summary>
		public RevisionTokenAttribute()
			: base(@"^[!-~]{1,50}$")
		{
		}
	}

	/// <summary>
	/// Validates a server ID.
	/// </summary>
	public sealed class ServerIdAttribute : RegularExpressionAttribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ServerIdAttribute"/> class.
		/// </summary>
		public ServerIdAttribute()
			: base(@"^[0-9a-z-]{1,50}$")
		{
		}
	}
}
