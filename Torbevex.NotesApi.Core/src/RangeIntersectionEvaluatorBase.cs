using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using Libronix.Utility;

namespace Torbevex.NotesApi.Core
{
	/// <summary>
	/// A template algorithm that can evaluate set intersection relations between an object's
	/// lifespan and a range.
	/// Note that TRangeEndpoint must distinguish one end point from another; the ordering used is not
	/// one where range1 is before range2 iff range1.End is before range2.Start. For example, a
	/// reference range that ends after "Ps 5:12" is before one that starts after "Ps 5:12:1"; this
	/// allows us to query "is this reference range a subset of this chapter?"
	/// </summary>
	/// <remarks>
	/// The indexes for this algorithm work as follows:
	///
	/// - Each object is given one entry in the starts index and one entry in the ends index.
	/// - The entries in the starts index are sorted by the start of their range.
	/// - The entries in the ends index are sorted by the end of their range.
	/// - Using a binary search, we compute where a given Endpoint lands in the starts (or ends) index.
	/// - This gives us upper and lower bounds for the actual list, which we then do a linear
	///   search on.
	/// - We then compile the objects matching both the start and end constraints, intersect
	///   these to find the result set, then return that.
	/// </remarks>
	internal abstract class RangeIntersectionEvaluatorBase<TRangeObject, TRange, TRangeEndpoint> where TRangeEndpoint : IComparable<TRangeEndpoint>
	{
		public ReadOnlyCollection<TRangeObject> RangeObjects => m_listObjects;

		// Gets all range objects whose ranges are subsets of the specified range.
		public ReadOnlyCollection<TRangeObject> FindSubsetsOf(TRange range)
		{
			TRangeEndpoint startOfRange = GetStartPoint(range);
			TRangeEndpoint endOfRange = GetEndPoint(range);

			// find all ranges whose starts are after the beginning of our range;
			// this is the candidate set of ranges which are subsets of our range
			int nDummy;
			// The out index is taken as the first start entry not less than startOfRange. Scanning
			// forward from there collects every start from startOfRange up to endOfRange.
			ListUtility.BinarySearchForKey(m_aRangeObjectStarts, startOfRange, CompareToEndpoint, out nDummy);
			HashSet<int> setNearestObjectsWithStartsAfterOurStarts = new HashSet<int>();
			for (; nDummy < m_aRangeObjectStarts.Length; nDummy++)
			{
				var rangeObject = m_aRangeObjectStarts[nDummy];
				// Starts are sorted, so the first start past endOfRange ends the scan.
				if (CompareToEndpoint(rangeObject, endOfRange) > 0)
					break;

				setNearestObjectsWithStartsAfterOurStarts.Add(rangeObject.Index);
			}

			// find all ranges whose ends are before the end of our range;
			// again, this is the candidate set of ranges which are subsets of our range
			int nEndIndex = ListUtility.BinarySearchForKey(m_aRangeObjectEnds, endOfRange, CompareToEndpoint, out nDummy);
			// go back up array to find ranges where start is greater than lowest end
			nDummy += (nEndIndex - 1); // -1 to exclude the nearest object to the end (break above) - defensive programming
			HashSet<int> setNearestObjectsWithEndsBeforeOurEnds = new HashSet<int>();
			// Walk down from the last end not after endOfRange, and stop at the first end before
			// startOfRange. Ends are sorted, so no earlier entry can qualify.
			for (; nDummy >= 0; nDummy--)
			{
				var rangeObject = m_aRangeObjectEnds[nDummy];
				if (CompareToEndpoint(rangeObject, startOfRange) < 0)
					break;

				setNearestObjectsWithEndsBeforeOurEnds.Add(rangeObject.Index);
			}

			// An object is a subset only if its start and its end both fall within the range, so
			// both candidate sets must agree.
			setNearestObjectsWithStartsAfterOurStarts.IntersectWith(setNearestObjectsWithEndsBeforeOurEnds);
			return GetObjectsFromIndexes(setNearestObjectsWithStartsAfterOurStarts);
		}

		// Gets all range objects whose ranges somehow intersect the specified range.
		public ReadOnlyCollection<TRangeObject> FindIntersecting(TRange range)
		{
			TRangeEndpoint startOfRange = GetStartPoint(range);
			TRangeEndpoint endOfRange = GetEndPoint(range);

			// find all ranges whose starts are before the end of our range; this is the
			// candidate set of ranges which may contain our range
			int nDummy = ListUtility.BinarySearchForKey(m_aRangeObjectStarts, endOfRange, CompareToEndpoint, out int nEndIndex);
			// The return value is used as the count of entries equal to the key, and the out index
			// as the first of them. For starts [1,3,3,5] and end 3, the out index is 1 and the
			// count is 2, so 1 + 2 - 1 = 2 is the last start not after endOfRange. If the count is
			// 0 and the out index is 0, this gives -1 and the loop adds nothing.
			nEndIndex += (nDummy - 1); // -1 to include the nearest object to the end - defensive programming

			HashSet<int> setNearestObjectsWithStartsBeforeOurEnd = new HashSet<int>();
			// Every entry at or below the computed index starts no later than endOfRange.
			for (; nEndIndex >= 0; nEndIndex--)
				setNearestObjectsWithStartsBeforeOurEnd.Add(m_aRangeObjectStarts[nEndIndex].Index);

			// find all ranges whose ends are after the start of our range; again, this is
			// the candidate set of ranges which our range may contain
			HashSet<int> setNearestObjectsWithEndsAfterOurStart = new HashSet<int>();
			ListUtility.BinarySearchForKey(m_aRangeObjectEnds, startOfRange, CompareToEndpoint, out nEndIndex);
			// From the first end not before startOfRange, every later end qualifies.
			for (; nEndIndex < m_aRangeObjectEnds.Length; nEndIndex++)
				setNearestObjectsWithEndsAfterOurStart.Add(m_aRangeObjectEnds[nEndIndex].Index);

			// Overlap needs start <= our end and end >= our start. Keeping only objects in both
			// sets applies both conditions.
			setNearestObjectsWithStartsBeforeOurEnd.IntersectWith(setNearestObjectsWithEndsAfterOurStart);

			// The result follows HashSet enumeration order, not the order of RangeObjects.
			return GetObjectsFromIndexes(setNearestObjectsWithStartsBeforeOurEnd);
		}

		// Gets all range objects (and only those range objects) whose ranges start at the same
		// place as the specified range. Used primarily for search navigation through Overlap search.
		public ReadOnlyCollection<TRangeObject> FindRangesSharingStart(TRange range)
		{
			TRangeEndpoint startOfRange = GetStartPoint(range);

			// Only entries whose start compares equal are pulled, starting at the first match. A
			// count of 0 returns an empty list.
			int nNumberOfElementsToPull = ListUtility.BinarySearchForKey(m_aRangeObjectStarts, startOfRange, CompareToEndpoint, out int nIndexOfSearchKeyOrFirstLargerValueInCollection);

			List<TRangeObject> listResults = new List<TRangeObject>();
			for (int i = 0; i < nNumberOfElementsToPull; i++)
				listResults.Add(m_listObjects[m_aRangeObjectStarts[nIndexOfSearchKeyOrFirstLargerValueInCollection + i].Index]);

			return listResults.AsReadOnly();
		}

		// Gets the range object whose range owner starts at the smallest starting point that is still greater than
		// the start of the specified range.
		public TRangeObject FindFirstStartingAfter(TRange range)
		{
			TRangeEndpoint startOfRange = GetStartPoint(range);

			// Stepping past all starts equal to the key lands on the first strictly greater start.
			// For starts [1,3,3,5] and key 3, this is 1 + 2 = 3, the entry starting at 5.
			var nNumberToStepForward = ListUtility.BinarySearchForKey(m_aRangeObjectStarts, startOfRange, CompareToEndpoint, out int nCurrentArrayIndex);
			nCurrentArrayIndex += nNumberToStepForward;

			// Past the last start, or with no objects at all, the result is default(TRangeObject).
			if (nCurrentArrayIndex >= 0 && nCurrentArrayIndex < m_aRangeObjectStarts.Length)
				return m_listObjects[m_aRangeObjectStarts[nCurrentArrayIndex].Index];
			else
				return default(TRangeObject);
		}

		// Gets the range object whose range owner starts at the smallest starting point that is still less than
		// the start of the specified range.
		public TRangeObject FindFirstStartingBefore(TRange range)
		{
			TRangeEndpoint startOfRange = GetStartPoint(range);

			ListUtility.BinarySearchForKey(m_aRangeObjectStarts, startOfRange, CompareToEndpoint, out int nCurrentArrayIndex);
			// The out index is the first start not less than the key, so the entry before it is
			// the last start strictly less. At index 0 this gives -1, which the bounds check turns
			// into default.
			nCurrentArrayIndex -= 1;

			if (nCurrentArrayIndex >= 0 && nCurrentArrayIndex < m_aRangeObjectStarts.Length)
				return m_listObjects[m_aRangeObjectStarts[nCurrentArrayIndex].Index];
			else
				return default(TRangeObject);
		}

		protected RangeIntersectionEvaluatorBase(ReadOnlyCollection<TRangeObject> listRangeObjects,
			Func<TRangeObject, TRange> fnGetRangeObject)
		{
			if (listRangeObjects is null)
				throw new ArgumentNullException(nameof(listRangeObjects));
			if (fnGetRangeObject is null)
				throw new ArgumentNullException(nameof(fnGetRangeObject));

			// The collection is held, not copied. Both index arrays store positions into it, so it
			// must not change after construction.
			m_listObjects = listRangeObjects;
			m_fnGetRangeObject = fnGetRangeObject;
			m_aRangeObjectStarts = new RangeObjectIndexWithEndpoint[m_listObjects.Count];
			m_aRangeObjectEnds = new RangeObjectIndexWithEndpoint[m_listObjects.Count];

			// compute start-ordered and end-ordered lists of range objects
			for (int i = 0; i < m_listObjects.Count; i++)
			{
				var range = m_fnGetRangeObject(m_listObjects[i]);
				// Each object gets exactly one start entry and one end entry, both carrying its
				// position i. Queries map these positions back to objects and intersect them.
				m_aRangeObjectStarts[i] = new RangeObjectIndexWithEndpoint(i, GetStartPoint(range));
				m_aRangeObjectEnds[i] = new RangeObjectIndexWithEndpoint(i, GetEndPoint(range));
			}

			// sort these lists based on the extrema of our ranges
			var comparer = new EndpointComparer();
			// Both arrays are sorted by endpoint alone. The order among equal endpoints is not
			// fixed, and no query depends on it.
			Array.Sort(m_aRangeObjectStarts, comparer);
			Array.Sort(m_aRangeObjectEnds, comparer);
		}

		private ReadOnlyCollection<TRangeObject> GetObjectsFromIndexes(IEnumerable<int> listIndexes)
		{
			return listIndexes
				.Select(index => m_listObjects[index])
				.ToList()
				.AsReadOnly();
		}

		/// <summary>
		/// The binary searches and scans compare stored endpoints against a bare endpoint with this
		/// function. Its order must match EndpointComparer, or the searches land in the wrong
		/// place.
		/// </summary>
		private static int CompareToEndpoint(RangeObjectIndexWithEndpoint withEndpoint, TRangeEndpoint endpoint) =>
			withEndpoint.Endpoint.CompareTo(endpoint);

		protected abstract TRangeEndpoint GetStartPoint(TRange range);
		protected abstract TRangeEndpoint GetEndPoint(TRange range);

		[DebuggerDisplay("{Endpoint} [{Index}]")]
		private struct RangeObjectIndexWithEndpoint
		{
			public readonly int Index;
			public readonly TRangeEndpoint Endpoint;

			public RangeObjectIndexWithEndpoint(int nIndex, TRangeEndpoint endpoint)
			{
				Index = nIndex;
				Endpoint = endpoint;
			}
		}

		private sealed class EndpointComparer : IComparer<RangeObjectIndexWithEndpoint>
		{
			public int Compare(RangeObjectIndexWithEndpoint x, RangeObjectIndexWithEndpoint y) =>
				x.Endpoint.CompareTo(y.Endpoint);
		}

		private readonly ReadOnlyCollection<TRangeObject> m_listObjects;
		private readonly Func<TRangeObject, TRange> m_fnGetRangeObject;
		private readonly RangeObjectIndexWithEndpoint[] m_aRangeObjectStarts;
		private readonly RangeObjectIndexWithEndpoint[] m_aRangeObjectEnds;
	}
}
