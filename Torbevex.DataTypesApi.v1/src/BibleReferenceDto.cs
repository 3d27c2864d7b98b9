namespace Torbevex.DataTypesApi.v1
{
	/// <summary>
	/// Represents a Bible reference.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class BibleReferenceDto : global::Facility.Core.ServiceDto<BibleReferenceDto>
	{
		/// <summary>
		/// Creates an instance of <see cref="BibleReferenceDto"/>.
		/// </summary>
		public BibleReferenceDto()
		{
		}

		/// <summary>
		/// The first reference point.
		/// </summary>
		public BibleReferencePointDto Point { get; set; }

		/// <summary>
		/// The second reference point.
		/// </summary>
		public BibleReferencePointDto EndPoint { get; set; }

		/// <summary>
		/// Tests whether this DTO is equivalent to another.
		/// </summary>
		public override bool IsEquivalentTo(BibleReferenceDto other)
		{
			// Null Point and EndPoint values are compared by AreEquivalentDtos, so two references
			// that both lack an end point count as equivalent, while a null and a present end
			// point do not.
			return other != null
			    && global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(Point, other.Point)
			    && global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(EndPoint, other.EndPoint);
		}
	}
}
