/*
 * Packed parameter kinds with separate leading and trailing counts, each kept as a byte from 0 to
 * 255. It always reports itself as not symmetric, even when both counts are equal.
 */
using System.Runtime.CompilerServices;
using App.Calculation;

namespace Formulas;

internal class PackedRangedPattern : PackedParameterPattern
{
	private readonly byte leadingCount;

	private readonly byte trailingCount;

	public PackedRangedPattern(ArgumentKind leading, ArgumentKind odd, ArgumentKind even, byte leadingValue, byte trailingValue)
		: base(leading, odd, even)
	{
		leadingCount = leadingValue;
		trailingCount = trailingValue;
	}

	public PackedRangedPattern(ArgumentKind leading, ArgumentKind[] odd, ArgumentKind[] even, byte leadingValue, byte trailingValue)
		: base(leading, odd, even)
	{
		leadingCount = leadingValue;
		trailingCount = trailingValue;
	}

	[SpecialName]
	public override int GetTrailingCount()
	{
		return trailingCount & 0xFF;
	}

	[SpecialName]
	public override int GetLeadingCount()
	{
		return leadingCount & 0xFF;
	}

	[SpecialName]
	public override bool IsSymmetric()
	{
		return false;
	}
}
