/*
 * Text range given by Id, Version, Offset and Length, with validation, equivalence and copying; it
 * has no JSON attributes, so serializer defaults apply to its names.
 */
using System;
using Libronix.Utility;
using Lorvinix.Sync;

namespace Lorvinix.Documents.Contracts.NotesDocs.V4
{
	public sealed class UniversalTextRangeDto : IHasEquivalence<UniversalTextRangeDto>
	{
		public string Id { get; set; }

		public string Version { get; set; }

		public int? Offset { get; set; }

		public int? Length { get; set; }
		
		/// <summary>
		/// Checks run in order and the first failure throws; Offset and Length must be present and
		/// at least zero, so 0 and 0 pass but null or -1 throw.
		/// </summary>
		public void Validate()
		{
			if (this.Id == null)
			{
				throw new SyncItemException("Id must not be null.");
			}
			if (this.Version == null)
			{
				throw new SyncItemException("Version must not be null.");
			}
			if (this.Offset == null)
			{
				throw new SyncItemException("Offset must not be null.");
			}
			if (this.Offset < 0)
			{
				throw new SyncItemException("Offset must not be negative.");
			}
			if (this.Length == null)
			{
				throw new SyncItemException("Length must not be null.");
			}
			if (this.Length < 0)
			{
				throw new SyncItemException("Length must not be negative.");
			}
		}

		public bool IsEquivalentTo(UniversalTextRangeDto other)
		{
			return other != null
				   && other.Id == this.Id
				   && other.Version == this.Version
				   && other.Offset == this.Offset
				   && other.Length == this.Length;
		}

		/// <summary>
		/// Copies all four values into a new instance.
		/// </summary>
		public UniversalTextRangeDto Clone()
		{
			return new UniversalTextRangeDto
			{
				Id = this.Id,
				Version = this.Version,
				Offset = this.Offset,
				Length = this.Length,
			};
		}
	}
}
