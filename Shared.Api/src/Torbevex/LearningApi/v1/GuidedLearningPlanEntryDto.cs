#pragma warning disable CS1591 // No XML comments required for public types/members

// This file is auto-generated. Do not edit it.

using System;
using System.Collections.Generic;
using Facility.Core;

namespace Torbevex.LearningApi.v1
{
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GuidedLearningPlanEntryDto : global::Facility.Core.ServiceDto<GuidedLearningPlanEntryDto>
	{
		public GuidedLearningPlanEntryDto()
		{
		}

		/// <summary>
		/// The kind of entry. 
		/// </summary>
		public GuidedLearningPlanEntryKind? Kind { get; set; }

		/// <summary>
		/// The title of the screen.
		/// </summary>
		public string Title { get; set; }

		/// <summary>
		/// The depth within the Table of Contents.
		/// </summary>
		public int? Depth { get; set; }

		/// <summary>
		/// The category of the screen, which determines the available data in ScreenData.
		/// </summary>
		public string ScreenCategory { get; set; }

		/// <summary>
		/// The zero-based session index of the screen.
		/// </summary>
		public int? SessionIndex { get; set; }

		/// <summary>
		/// The zero-based screen index within the session.
		/// </summary>
		public int? ScreenIndex { get; set; }

		/// <summary>
		/// Information about the screen that leads to logic for displaying it.
		/// </summary>
		public GuidedLearningPlanScreenDataDto ScreenData { get; set; }

		/// <summary>
		/// Returns true if this DTO's field values are equivalent to the field values of another DTO.
		/// </summary>
		public override bool IsEquivalentTo(GuidedLearningPlanEntryDto? other)
		{
			return other is object &&
				Kind == other.Kind &&
				Title == other.Title &&
				Depth == other.Depth &&
				ScreenCategory == other.ScreenCategory &&
				SessionIndex == other.SessionIndex &&
				ScreenIndex == other.ScreenIndex &&
				ServiceDataUtility.AreEquivalentDtos(ScreenData, other.ScreenData);
		}
	}

	[global::Newtonsoft.Json.JsonConverter(typeof(GuidedLearningPlanEntryKindJsonConverter))]
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public struct GuidedLearningPlanEntryKind : global::System.IEquatable<GuidedLearningPlanEntryKind>
	{
		/// <summary>
		/// The value is None.
		/// </summary>
		public static readonly GuidedLearningPlanEntryKind None = new GuidedLearningPlanEntryKind("None");

		/// <summary>
		/// The value is Start.
		/// </summary>
		public static readonly GuidedLearningPlanEntryKind Start = new GuidedLearningPlanEntryKind("Start");

		/// <summary>
		/// The value is Heading.
		/// </summary>
		public static readonly GuidedLearningPlanEntryKind Heading = new GuidedLearningPlanEntryKind("Heading");

		/// <summary>
		/// The value is Screen.
		/// </summary>
		public static readonly GuidedLearningPlanEntryKind Screen = new GuidedLearningPlanEntryKind("Screen");

		/// <summary>
		/// The value is SessionEnd.
		/// </summary>
		public static readonly GuidedLearningPlanEntryKind SessionEnd = new GuidedLearningPlanEntryKind("SessionEnd");

		/// <summary>
		/// The value is End.
		/// </summary>
		public static readonly GuidedLearningPlanEntryKind End = new GuidedLearningPlanEntryKind("End");

		/// <summary>
		/// Defines a new value.
		/// </summary>
		public GuidedLearningPlanEntryKind(string value)
		{
			m_value = value;
		}

		/// <summary>
		/// Returns the value as a string.
		/// </summary>
		public override string ToString() => m_value ?? "";

		/// <summary>
		/// Implements equality between two values.
		/// </summary>
		public bool Equals(GuidedLearningPlanEntryKind other) =>
			global::System.StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());

		/// <summary>
		/// Implements equality between two values.
		/// </summary>
		public override bool Equals(object obj) =>
			obj is GuidedLearningPlanEntryKind && Equals((GuidedLearningPlanEntryKind) obj);

		/// <summary>
		/// Implements a hash code for the value.
		/// </summary>
		public override int GetHashCode() => global::System.StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());

		/// <summary>
		/// Implements equality between two values.
		/// </summary>
		public static bool operator ==(GuidedLearningPlanEntryKind left, GuidedLearningPlanEntryKind right) => left.Equals(right);

		/// <summary>
		/// Implements inequality between two values.
		/// </summary>
		public static bool operator !=(GuidedLearningPlanEntryKind left, GuidedLearningPlanEntryKind right) => !left.Equals(right);

		/// <summary>
		/// Returns true if the value is a known value.
		/// </summary>
		public bool IsDefined() => s_values.Contains(this);

		/// <summary>
		/// Returns all known values.
		/// </summary>
		public static IReadOnlyList<GuidedLearningPlanEntryKind> GetValues() => s_values;

		private static readonly global::System.Collections.ObjectModel.ReadOnlyCollection<GuidedLearningPlanEntryKind> s_values = new global::System.Collections.ObjectModel.ReadOnlyCollection<GuidedLearningPlanEntryKind>(new[] { None, Start, Heading, Screen, SessionEnd, End });

		private readonly string m_value;

		public sealed class GuidedLearningPlanEntryKindJsonConverter : ServiceEnumJsonConverter<GuidedLearningPlanEntryKind>
		{
			protected override GuidedLearningPlanEntryKind CreateCore(string value) =>
				new GuidedLearningPlanEntryKind(value);
		}
	}
}

#pragma warning restore CS1591 // No XML comments required for public types/members
