/*
 * Carries a list of named statistics, each with a type, an optional integer value and an optional
 * sample rate.
 */
using System;
using System.Collections.ObjectModel;

namespace TalsaRex.v1.Models
{
	public class StatCollectionDto
	{
		public ReadOnlyCollection<StatDto> Stats { get; set; }
	}

	public class StatDto
	{
		public string Name { get; set; }
		public string Type { get; set; }
		public int? Value { get; set; }
		public double? SampleRate { get; set; }
	}
}
