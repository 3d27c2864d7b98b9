using System.Collections.Generic;
using Torbevex.NotesApi.v1;

namespace Torbevex.NotesApi.v1
{
	/// <summary>
	/// Used to pass information to an operation that performs some action on a notebook.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class NotebookOperationDto : Facility.Core.ServiceDto<NotebookOperationDto>
	{
		/// <summary>
		/// Creates an instance of the data transfer object.
		/// </summary>
		public NotebookOperationDto()
		{
		}

		/// <summary>
		/// The notebook properties.
		/// </summary>
		public NotebookDto Notebook { get; set; }

		/// <summary>
		/// Lists properties of the notebook that should be set.
		/// </summary>
		public IReadOnlyList<NotebookField> FieldsToSet { get; set; }

		/// <summary>
		/// Returns true if the two data transfer objects are equivalent.
		/// </summary>
		/// <param name="other">The other data transfer object.</param>
		/// <remarks>Unlike ==, this method returns false if the other instance is null.</remarks>
		public override bool IsEquivalentTo(NotebookOperationDto other)
		{
			// Notebook and FieldsToSet are compared through the library helpers rather than ==,
			// since == on an IReadOnlyList compares references only and two separately built lists
			// with the same fields would never match.
			return other != null &&
				Facility.Core.ServiceDataUtility.AreEquivalentDtos(Notebook, other.Notebook) &&
				Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(FieldsToSet, other.FieldsToSet);
		}
	}
}
