/*
 * Wraps another parameter pattern and passes its kind lookups through unchanged. It adds leading
 * and trailing counts kept as bytes, and reports the two as symmetric when they are equal.
 */
using System.Runtime.CompilerServices;
using App.Calculation;

namespace Formulas;

internal class BoundedParameterSequence : IParameterPattern, IParameterCounts
{
	private readonly IParameterPattern inner;

	private readonly byte leadingCount;

	private readonly byte trailingCount;

	public BoundedParameterSequence(IParameterPattern pattern, byte leading, byte trailing)
	{
		inner = pattern;
		leadingCount = leading;
		trailingCount = trailing;
	}

	[SpecialName]
	public ArgumentKind GetLeadingKind()
	{
		return inner.GetLeadingKind();
	}

	public ArgumentKind GetOddKind(int index)
	{
		return inner.GetOddKind(index);
	}

	public ArgumentKind GetEvenKind(int index)
	{
		return inner.GetEvenKind(index);
	}

	[SpecialName]
	public virtual int GetTrailingCount()
	{
		// Masking the byte gives a count from 0 to 255.
		return trailingCount & 0xFF;
	}

	[SpecialName]
	public virtual int GetLeadingCount()
	{
		return leadingCount & 0xFF;
	}

	[SpecialName]
	public virtual bool IsSymmetric()
	{
		return leadingCount == trailingCount;
	}
}
