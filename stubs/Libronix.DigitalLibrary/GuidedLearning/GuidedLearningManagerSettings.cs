// Stand-in for the guided-learning engine's settings (Libronix.DigitalLibrary.GuidedLearning):
// where the engine keeps its store, how it looks up resource fields, and the product it runs in.
using System;
using Libronix.Utility.Net;

namespace Libronix.DigitalLibrary.GuidedLearning
{
	public sealed class GuidedLearningManagerSettings
	{
		/// <summary>
		/// The folder holding the templates and plans; it is created on first use.
		/// </summary>
		public string GuidedLearningManagerPath { get; set; }

		/// <summary>
		/// Looks up a field (for example "title") of a resource; null when unknown.
		/// </summary>
		public Func<string, string, string> GetResourceInfo { get; set; }

		public IHttpWebRequestFactory WebRequestFactory { get; set; }

		public string ProductId { get; set; }
	}
}
