/*
 * Turns a JSON request into a typed call: null JSON becomes an empty object "{}", the supplied
 * async method runs, and the whole ServiceResult is serialized back to JSON.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;

namespace Shared.Api
{
	internal static class XamarinApiUtility
	{
		public static async Task<string> ExecuteMethodAsync<TRequestDto, TResponseDto>(Func<TRequestDto, CancellationToken, Task<ServiceResult<TResponseDto>>> executeAsync, string requestJson, CancellationToken token)
		{
			var request = ServiceJsonUtility.FromJson<TRequestDto>(requestJson ?? "{}");
			var result = await executeAsync(request, token);

			return ServiceJsonUtility.ToJson(result);
		}
	}
}
