/*
 * Row pairing a workflow key string of up to 191 characters with an integer id.
 */
using System.ComponentModel.DataAnnotations;

namespace Torbevex.NotesApi.ClientCore.Data
{
	public sealed class WorkflowKeyRecord
	{
		[Key]
		public int WorkflowKeyId { get; set; }
		[Required, StringLength(191)]
		public string? WorkflowKey { get; set; }
	}
}
