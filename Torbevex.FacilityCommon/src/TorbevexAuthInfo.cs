namespace Torbevex.FacilityCommon
{
	/// <summary>
	/// Describes Torbevex authentication headers.
	/// </summary>
	public sealed class TorbevexAuthInfo
	{
		/// <summary>
		/// All arguments are optional. A null user ID together with a null consumer token marks a
		/// caller that is neither a user nor a consumer.
		/// </summary>
		public TorbevexAuthInfo(int? userId = null, string? consumerToken = null, string? consumerName = null)
		{
			UserId = userId;
			ConsumerToken = consumerToken;
			ConsumerName = consumerName;
		}

		/// <summary>
		/// The user ID.
		/// </summary>
		public int? UserId { get; }

		/// <summary>
		/// The consumer token.
		/// </summary>
		public string? ConsumerToken { get; }

		/// <summary>
		/// The consumer name.
		/// </summary>
		public string? ConsumerName { get; }
	}
}
