// Stands in for Facility.Core.Http's ServiceHttpHandlerSettings (outside library): where a generated HTTP handler is hosted and how it reads and writes bodies.
using System.Collections.Generic;

namespace Facility.Core.Http
{
	/// <summary>
	/// Settings of a <see cref="ServiceHttpHandler"/>.
	/// </summary>
	public sealed class ServiceHttpHandlerSettings
	{
		/// <summary>
		/// The path the mapping paths are under (e.g. <c>/v1</c>); empty for the root.
		/// </summary>
		public string RootPath { get; set; }

		public IReadOnlyList<ServiceHttpHandlerAspect> Aspects { get; set; }
	}
}
