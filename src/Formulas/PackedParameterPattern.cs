/*
 * Stores the parameter kinds in one int, two bits each: 0 for value, 1 for reference and 2 for
 * array. Bits 0-1 hold the leading kind. From bit 2 upward, odd and even kinds alternate for seven
 * indexes, and later indexes reuse the seventh pair. Subclasses supply the counts.
 */
using System.Runtime.CompilerServices;
using App.Calculation;

namespace Formulas;

internal abstract class PackedParameterPattern : IParameterPattern, IParameterCounts
{
	private readonly int packed;

	[SpecialName]
	public abstract int GetTrailingCount();

	[SpecialName]
	public abstract int GetLeadingCount();

	[SpecialName]
	public abstract bool IsSymmetric();

	public PackedParameterPattern(ArgumentKind leading, ArgumentKind odd, ArgumentKind even)
	{
		int bits = Pack(leading, 0, 0);
		// With single kinds, shifts 28 down to 4 fill the even slots and 26 down to 2 the odd
		// ones.
		for (int shift = 28; shift > 1; shift -= 4)
		{
			bits = Pack(even, shift, bits);
			bits = Pack(odd, shift - 2, bits);
		}
		packed = bits;
	}

	public PackedParameterPattern(ArgumentKind leading, ArgumentKind[] odd, ArgumentKind[] even)
	{
		int bits = Pack(leading, 0, 0);
		int shift = 2;
		// A shorter array repeats its last kind into the remaining slots, and an empty array gives
		// Value.
		ArgumentKind oddKind = ArgumentKind.Value;
		ArgumentKind evenKind = ArgumentKind.Value;
		for (int i = 0; i < 7; i++)
		{
			if (i < odd.Length)
			{
				oddKind = odd[i];
			}
			bits = Pack(oddKind, shift, bits);
			shift += 2;
			if (i < even.Length)
			{
				evenKind = even[i];
			}
			bits = Pack(evenKind, shift, bits);
			shift += 2;
		}
		packed = bits;
	}

	[SpecialName]
	public ArgumentKind GetLeadingKind()
	{
		return Unpack(0);
	}

	public ArgumentKind GetOddKind(int index)
	{
		// Index 2 reads bits 10-11, and indexes 7 and up read index 6.
		return Unpack(((index < 7) ? index : 6) * 4 + 2);
	}

	public ArgumentKind GetEvenKind(int index)
	{
		return Unpack(((index < 7) ? index : 6) * 4 + 4);
	}

	private static int Pack(ArgumentKind kind, int shift, int bits)
	{
		switch (kind)
		{
		case ArgumentKind.Reference:
			bits |= 1 << shift;
			break;
		case ArgumentKind.Array:
			bits |= 2 << shift;
			break;
		}
		return bits;
	}

	private ArgumentKind Unpack(int shift)
	{
		switch ((packed & (3 << shift)) >> shift)
		{
		case 0:
			return ArgumentKind.Value;
		case 2:
			return ArgumentKind.Array;
		default:
			return ArgumentKind.Reference;
		}
	}
}
