#pragma warning disable CS1591 // No XML comments required for public types/members

// This file is auto-generated. Do not edit it.

using System;
using System.Collections.Generic;
using Facility.Core;

namespace Torbevex.LearningApi.v1
{
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GuidedLearningPlanScheduleSettingsDto : global::Facility.Core.ServiceDto<GuidedLearningPlanScheduleSettingsDto>
	{
		public GuidedLearningPlanScheduleSettingsDto()
		{
		}

		/// <summary>
		/// The kind of settings.
		/// </summary>
		public GuidedLearningPlanScheduleSettingsKind? Kind { get; set; }

		/// <summary>
		/// The number of days or weeks to skip between sessions.
		/// </summary>
		public int? Skip { get; set; }

		/// <summary>
		/// Returns true if this DTO's field values are equivalent to the field values of another DTO.
		/// </summary>
		public override bool IsEquivalentTo(GuidedLearningPlanScheduleSettingsDto? other)
		{
			return other is object &&
				Kind == other.Kind &&
				Skip == other.Skip;
		}
	}

	[global::Newtonsoft.Json.JsonConverter(typeof(GuidedLearningPlanScheduleSettingsKindJsonConverter))]
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public struct GuidedLearningPlanScheduleSettingsKind : global::System.IEquatable<GuidedLearningPlanScheduleSettingsKind>
	{
		/// <summary>
		/// The value is None.
		/// </summary>
		public static readonly GuidedLearningPlanScheduleSettingsKind None = new GuidedLearningPlanScheduleSettingsKind("None");

		/// <summary>
		/// The value is OwnPace.
		/// </summary>
		public static readonly GuidedLearningPlanScheduleSettingsKind OwnPace = new GuidedLearningPlanScheduleSettingsKind("OwnPace");

		/// <summary>
		/// The value is Daily.
		/// </summary>
		public static readonly GuidedLearningPlanScheduleSettingsKind Daily = new GuidedLearningPlanScheduleSettingsKind("Daily");

		/// <summary>
		/// The value is Weekly.
		/// </summary>
		public static readonly GuidedLearningPlanScheduleSettingsKind Weekly = new GuidedLearningPlanScheduleSettingsKind("Weekly");

		/// <summary>
		/// Defines a new value.
		/// </summary>
		public GuidedLearningPlanScheduleSettingsKind(string value)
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
		public bool Equals(GuidedLearningPlanScheduleSettingsKind other) =>
			global::System.StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());

		/// <summary>
		/// Implements equality between two values.
		/// </summary>
		public override bool Equals(object obj) =>
			obj is GuidedLearningPlanScheduleSettingsKind && Equals((GuidedLearningPlanScheduleSettingsKind) obj);

		/// <summary>
		/// Implements a hash code for the value.
		/// </summary>
		public override int GetHashCode() => global::System.StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());

		/// <summary>
		/// Implements equality between two values.
		/// </summary>
		public static bool operator ==(GuidedLearningPlanScheduleSettingsKind left, GuidedLearningPlanScheduleSettingsKind right) => left.Equals(right);

		/// <summary>
		/// Implements inequality between two values.
		/// </summary>
		public static bool operator !=(GuidedLearningPlanScheduleSettingsKind left, GuidedLearningPlanScheduleSettingsKind right) => !left.Equals(right);

		/// <summary>
		/// Returns true if the value is a known value.
		/// </summary>
		public bool IsDefined() => s_values.Contains(this);

		/// <summary>
		/// Returns all known values.
		/// </summary>
		public static IReadOnlyList<GuidedLearningPlanScheduleSettingsKind> GetValues() => s_values;

		private static readonly global::System.Collections.ObjectModel.ReadOnlyCollection<GuidedLearningPlanScheduleSettingsKind> s_values = new global::System.Collections.ObjectModel.ReadOnlyCollection<GuidedLearningPlanScheduleSettingsKind>(new[] { None, OwnPace, Daily, Weekly });

		private readonly string m_value;

		public sealed class GuidedLearningPlanScheduleSettingsKindJsonConverter : ServiceEnumJsonConverter<GuidedLearningPlanScheduleSettingsKind>
		{
			protected override GuidedLearningPlanScheduleSettingsKind CreateCore(string value) =>
				new GuidedLearningPlanScheduleSettingsKind(value);
		}
	}
}

#pragma warning restore CS1591 // No XML comments required for public types/members
