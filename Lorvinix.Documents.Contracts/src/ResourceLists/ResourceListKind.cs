namespace Lorvinix.Documents.Contracts.ResourceLists
{
	/// <summary>
	/// The kind of a resource list; written to JSON in camel case as the "kind" that
	/// <see cref="ResourceListJsonConverter"/> reads back.
	/// </summary>
	public enum ResourceListKind
	{
		All,
		ByDataType,
		Collection,
		Composite,
		GroupedText,
		Multiple,
		MyContent,
		Open,
		Single,
		Top,
	}
}
