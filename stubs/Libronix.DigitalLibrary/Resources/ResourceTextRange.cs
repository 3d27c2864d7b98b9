// Stands in for Libronix.DigitalLibrary (outside library): the base class of a range of text in a book. The public
// members check their arguments and forward to the protected *Core members.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Libronix.RichText;
using Libronix.Utility.Threading;

namespace Libronix.DigitalLibrary
{
	public abstract class ResourceTextRange : IEquatable<ResourceTextRange>, IComparable<ResourceTextRange>
	{
		protected ResourceTextRange(Resource resource)
		{
			Resource = resource ?? throw new ArgumentNullException(nameof(resource));
		}

		public Resource Resource { get; }

		public abstract ResourcePosition Position { get; }

		public abstract bool IsEmpty { get; }

		public abstract ResourceTextRange Start { get; }

		public abstract ResourceTextRange End { get; }

		public abstract int IndexedOffset { get; }

		public abstract int IndexedLength { get; }

		public abstract bool Equals(ResourceTextRange other);

		public abstract int CompareTo(ResourceTextRange other);

		public abstract string SaveToString();

		/// <summary>
		/// The range widened to whole units (characters, words or blocks).
		/// </summary>
		public ResourceTextRange Expand(ResourceTextUnit unit) => ExpandCore(unit ?? throw new ArgumentNullException(nameof(unit)));

		/// <summary>
		/// The unit the given number of units away (negative moves back).
		/// </summary>
		public ResourceTextRange Move(ResourceTextUnit unit, int unitsToMove) => MoveCore(unit ?? throw new ArgumentNullException(nameof(unit)), unitsToMove);

		/// <summary>
		/// The smallest range covering both ranges.
		/// </summary>
		public ResourceTextRange Union(ResourceTextRange other)
		{
			CheckSameResource(other);
			return UnionCore(other);
		}

		public ReadOnlyCollection<RichTextElement> GetRichTextContent(ResourceRichTextSettings settings, IWorkState state) =>
			GetRichTextContentCore(settings ?? new ResourceRichTextSettings(), state);

		public ReadOnlyCollection<RichTextElement> GetRichTextContent(IWorkState state) => GetRichTextContentCore(new ResourceRichTextSettings(), state);

		protected abstract ResourceTextRange ExpandCore(ResourceTextUnit unit);

		protected abstract ResourceTextRange MoveCore(ResourceTextUnit unit, int nUnitsToMove);

		protected abstract ResourceTextRange FindNearbyCore(string strFindText, TextDirection direction, IWorkState state);

		protected abstract ReadOnlyCollection<ResourceTextRange> MultiFindTextCore(IEnumerable<string> seqText, string strFieldFilter);

		protected abstract bool IntersectsCore(ResourceTextRange tr);

		protected abstract ResourceTextRange IntersectCore(ResourceTextRange tr);

		protected abstract ResourceTextRange UnionCore(ResourceTextRange tr);

		protected abstract ReadOnlyCollection<ResourceTextRange> MinusCore(ResourceTextRange tr);

		protected abstract ReadOnlyCollection<RichTextElement> GetRichTextContentCore(ResourceRichTextSettings settings, IWorkState state);

		private void CheckSameResource(ResourceTextRange other)
		{
			if (other == null)
				throw new ArgumentNullException(nameof(other));
			if (other.Resource.ResourceId != Resource.ResourceId)
				throw new ArgumentException("The text ranges are in different resources.", nameof(other));
		}
	}
}
