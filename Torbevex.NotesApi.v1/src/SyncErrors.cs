using System.CodeDom.Compiler;
using Facility.Core;

namespace Torbevex.NotesApi.v1
{
	[GeneratedCode("fsdgencsharp", "")]
	public static class SyncErrors
	{
		public const string WrongServerId = "wrongServerId";
		public const string InvalidItem = "invalidItem";

		public static ServiceErrorDto CreateWrongServerId(string message = null)
		{
			return new ServiceErrorDto(WrongServerId, message: message ?? "The specified server ID does not match the current server ID.");
		}

		public static ServiceErrorDto CreateInvalidItem(string message = null)
		{
			return new ServiceErrorDto(InvalidItem, message: message ?? "The specified sync item is invalid.");
		}
	}
}
