/*
 * Exposes a developer endpoint that waits for a requested number of milliseconds and then
 * succeeds, logging how long the wait took.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;
using Torbevex.DeveloperApi.v1;
using Libronix.Utility.Logging;

namespace Shared.Api
{
	public class DeveloperApi : IDeveloperApi
	{
		private static Logger Log { get; } = LogManager.GetLogger("DeveloperApi");

		/// <inheritdoc />
		public async Task<ServiceResult<DelayResponseDto>> DelayAsync(DelayRequestDto request, CancellationToken cancellationToken)
		{
			if (request.Milliseconds == null)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Milliseconds argument is required."));
			var milliseconds = request.Milliseconds.Value;

			// Cancellable defaults to true. When it is false, the caller's token is replaced by
			// CancellationToken.None, so a 500 ms request runs the full 500 ms even if the caller
			// cancels.
			var cancellable = request.Cancellable ?? true;

			using (LogUtility.TimedInfo(Log, $"Delaying {milliseconds}ms"))
				await Task.Delay(milliseconds, cancellable ? cancellationToken : CancellationToken.None);

			return ServiceResult.Success(new DelayResponseDto());
		}
	}
}
