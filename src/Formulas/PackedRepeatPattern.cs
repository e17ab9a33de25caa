/*
 * Packed parameter kinds with a single byte count that serves as both the leading and the trailing
 * count, so it always reports symmetric.
 */
using System.Runtime.CompilerServices;
using App.Calculation;

namespace Formulas;

internal class PackedRepeatPattern : PackedParameterPattern
{
	private readonly byte count;

	public PackedRepeatPattern(ArgumentKind leading, ArgumentKind odd, ArgumentKind even, byte repeat)
		: base(leading, odd, even)
	{
		count = repeat;
	}

	public PackedRepeatPattern(ArgumentKind leading, ArgumentKind[] odd, ArgumentKind[] even, byte repeat)
		: base(leading, odd, even)
	{
		count = repeat;
	}

	[SpecialName]
	public override int GetTrailingCount()
	{
		return count & 0xFF;
	}

	[SpecialName]
	public override int GetLeadingCount()
	{
		return count & 0xFF;
	}

	[SpecialName]
	public override bool IsSymmetric()
	{
		return true;
	}
}
