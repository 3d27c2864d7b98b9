using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Facility.Core;
using Newtonsoft.Json;

namespace Torbevex.NotesApi.v1
{
	/// <summary>
	/// An emoji (or other icon) indicating how the note is being shown.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	[JsonConverter(typeof(NoteIndicatorJsonConverter))]
	public struct NoteIndicator : IEquatable<NoteIndicator>
	{
		/// <summary>
		/// Create a new note indicator.
		/// </summary>
		public NoteIndicator(string value)
		{
			m_value = value;
		}

		/// <summary>
		/// Converts the note indicator to its equivalent string representation.
		/// </summary>
		public override string ToString() => m_value ?? "";

		/// <summary>
		/// Determines whether the two note indicator values are equal.
		/// </summary>
		public bool Equals(NoteIndicator other) => StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());

		/// <summary>
		/// Determines whether the two note indicator values are equal.
		/// </summary>
		public override bool Equals(object obj) => obj is NoteIndicator && Equals((NoteIndicator) obj);

		/// <summary>
		/// Returns the hash code for this instance.
		/// </summary>
		public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());

		/// <summary>
		/// Determines whether the two note indicator values are equal.
		/// </summary>
		public static bool operator ==(NoteIndicator left, NoteIndicator right) => left.Equals(right);

		/// <summary>
		/// Determines whether the two note indicator values aren't equal.
		/// </summary>
		public static bool operator !=(NoteIndicator left, NoteIndicator right) => !left.Equals(right);

		/// <summary>
		/// Determines whether the note indicator value is one of the defined values.
		/// </summary>
		public bool IsDefined() => s_values.Contains(this);

		/// <summary>
		/// Gets the list of defined note indicator values.
		/// </summary>
		public static IReadOnlyList<NoteIndicator> GetValues() => s_values;

		/// <summary>
		/// class style emoji representing a hidden note.
		/// </summary>
		public static readonly NoteIndicator Hidden = new NoteIndicator("hidden");

		/// <summary>
		/// emoji representing a checkbox/todo note.
		/// </summary>
		public static readonly NoteIndicator Box = new NoteIndicator("box");

		/// <summary>
		/// emoji representing a warning or important note.
		/// </summary>
		public static readonly NoteIndicator Exclamation = new NoteIndicator("exclamation");

		/// <summary>
		/// emoji representing an x.
		/// </summary>
		public static readonly NoteIndicator X = new NoteIndicator("x");

		/// <summary>
		/// emoji representing a question mark or question related note.
		/// </summary>
		public static readonly NoteIndicator Question = new NoteIndicator("question");

		/// <summary>
		/// emoji representing a circle note.
		/// </summary>
		public static readonly NoteIndicator Circle = new NoteIndicator("circle");

		/// <summary>
		/// emoji representing a triangle note.
		/// </summary>
		public static readonly NoteIndicator Triangle = new NoteIndicator("triangle");

		/// <summary>
		/// emoji representing a star note.
		/// </summary>
		public static readonly NoteIndicator Star = new NoteIndicator("star");

		/// <summary>
		/// emoji representing a note clipped from a Bible study notes.
		/// </summary>
		public static readonly NoteIndicator Clipping = new NoteIndicator("clipping");

		/// <summary>
		/// emoji representing a note clipped from a community note.
		/// </summary>
		public static readonly NoteIndicator Community = new NoteIndicator("community");

		/// <summary>
		/// emoji representing a highlighted passage.
		/// </summary>
		public static readonly NoteIndicator Highlight = new NoteIndicator("highlight");

		/// <summary>
		/// emoji representing a plus.
		/// </summary>
		public static readonly NoteIndicator Plus = new NoteIndicator("plus");

		/// <summary>
		/// emoji representing a minus.
		/// </summary>
		public static readonly NoteIndicator Minus = new NoteIndicator("minus");

		/// <summary>
		/// emoji representing a checkmark.
		/// </summary>
		public static readonly NoteIndicator Checkmark = new NoteIndicator("checkmark");

		/// <summary>
		/// emoji representing a circle with an x.
		/// </summary>
		public static readonly NoteIndicator CircleX = new NoteIndicator("circleX");

		/// <summary>
		/// emoji representing a square.
		/// </summary>
		public static readonly NoteIndicator Square = new NoteIndicator("square");

		/// <summary>
		/// emoji representing a pentagon.
		/// </summary>
		public static readonly NoteIndicator Pentagon = new NoteIndicator("pentagon");

		/// <summary>
		/// emoji representing a hexagon.
		/// </summary>
		public static readonly NoteIndicator Hexagon = new NoteIndicator("hexagon");

		/// <summary>
		/// emoji representing a four pointed star.
		/// </summary>
		public static readonly NoteIndicator FourPointStar = new NoteIndicator("fourPointStar");

		/// <summary>
		/// emoji representing a six pointed star.
		/// </summary>
		public static readonly NoteIndicator SixPointStar = new NoteIndicator("sixPointStar");

		/// <summary>
		/// emoji representing a heart.
		/// </summary>
		public static readonly NoteIndicator Heart = new NoteIndicator("heart");

		/// <summary>
		/// emoji representing a paper clip.
		/// </summary>
		public static readonly NoteIndicator Paperclip = new NoteIndicator("paperclip");

		/// <summary>
		/// emoji representing a label.
		/// </summary>
		public static readonly NoteIndicator Label = new NoteIndicator("label");

		/// <summary>
		/// speech bubble.
		/// </summary>
		public static readonly NoteIndicator SpeechBubble = new NoteIndicator("speechBubble");

		/// <summary>
		/// external link.
		/// </summary>
		public static readonly NoteIndicator ExternalLink = new NoteIndicator("externalLink");

		/// <summary>
		/// link to a note or a passage.
		/// </summary>
		public static readonly NoteIndicator Link = new NoteIndicator("link");

		/// <summary>
		/// used to indicate a cross reference and for intexts in the editor only.
		/// </summary>
		public static readonly NoteIndicator CrossReference = new NoteIndicator("crossReference");

		/// <summary>
		/// emoji representing a superscript.
		/// </summary>
		public static readonly NoteIndicator Dagger = new NoteIndicator("dagger");

		/// <summary>
		/// emoji representing a superscript.
		/// </summary>
		public static readonly NoteIndicator DoubleDagger = new NoteIndicator("doubleDagger");

		/// <summary>
		/// emoji representing a workflow.
		/// </summary>
		public static readonly NoteIndicator Workflow = new NoteIndicator("workflow");

		/// <summary>
		/// emoji representing a guide.
		/// </summary>
		public static readonly NoteIndicator Guide = new NoteIndicator("guide");

		/// <summary>
		/// emoji representing a light bulb.
		/// </summary>
		public static readonly NoteIndicator LightBulb = new NoteIndicator("lightBulb");

		private static readonly ReadOnlyCollection<NoteIndicator> s_values = new ReadOnlyCollection<NoteIndicator>(new[] { Hidden, Box, Exclamation, X, Question, Circle, Triangle, Star, Clipping, Community, Highlight, Plus, Minus, Checkmark, CircleX, Square, Pentagon, Hexagon, FourPointStar, SixPointStar, Heart, Paperclip, Label, SpeechBubble, ExternalLink, Link, CrossReference, Dagger, DoubleDagger, Workflow, Guide, LightBulb });

		private readonly string m_value;

		/// <summary>
		/// JSON converter for <see cref="NoteIndicator"/>.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
		public sealed class NoteIndicatorJsonConverter : ServiceEnumJsonConverter<NoteIndicator>
		{
			/// <summary>
			/// Create a new note indicator.
			/// </summary>
			protected override NoteIndicator CreateCore(string value) => new NoteIndicator(value);
		}
	}
}
