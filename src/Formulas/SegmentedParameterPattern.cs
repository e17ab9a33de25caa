using App.Calculation;

namespace Formulas
{
	/// <summary>
	/// Argument kinds for functions whose arguments come in repeating groups, such as the range
	/// and criteria pairs of COUNTIFS: past the listed kinds, positions cycle through the last
	/// group of segment kinds.
	/// </summary>
	internal class SegmentedParameterPattern : IParameterCounts
	{
		private readonly ArgumentKind leadingKind;

		private readonly ArgumentKind[] oddKinds;

		private readonly ArgumentKind[] evenKinds;

		private readonly byte leadingCount;

		private readonly byte trailingCount;

		private readonly int segment;

		public SegmentedParameterPattern(ArgumentKind leading, ArgumentKind[] odd, ArgumentKind[] even, byte leadingValue, byte trailingValue, int segmentLength)
		{
			leadingKind = leading;
			oddKinds = odd;
			evenKinds = even;
			leadingCount = leadingValue;
			trailingCount = trailingValue;
			segment = segmentLength;
		}

		public ArgumentKind GetLeadingKind()
		{
			return leadingKind;
		}

		public ArgumentKind GetOddKind(int index)
		{
			return KindAt(oddKinds, index);
		}

		public ArgumentKind GetEvenKind(int index)
		{
			return KindAt(evenKinds, index);
		}

		public int GetTrailingCount()
		{
			return trailingCount & 0xFF;
		}

		public int GetLeadingCount()
		{
			return leadingCount & 0xFF;
		}

		public bool IsSymmetric()
		{
			return leadingCount == trailingCount;
		}

		/// <summary>
		/// With kinds RRV and segment 2, positions 0, 1, 2 give R, R, V; then 3, 4 repeat the last
		/// two (R, V) and so on.
		/// </summary>
		private ArgumentKind KindAt(ArgumentKind[] kinds, int index)
		{
			if (index < kinds.Length)
			{
				return kinds[index];
			}
			int length = (segment > 0 && segment <= kinds.Length) ? segment : 1;
			int start = kinds.Length - length;
			return kinds[start + (index - start) % length];
		}
	}
}
