/*
 * Row pairing a workflow template id string of up to 48 characters with an integer key.
 */
using System.ComponentModel.DataAnnotations;

namespace Torbevex.NotesApi.ClientCore.Data
{
	public sealed class WorkflowTemplateIdRecord
	{
		[Key]
		public int WorkflowTemplateIdId { get; set; }
		[Required, StringLength(48)]
		public string? WorkflowTemplateId { get; set; }
	}
}
