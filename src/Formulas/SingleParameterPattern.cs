/*
 * Holds only the leading kind, coded as a byte: 1 for reference, 32 for array and 0 for value. Odd
 * and even positions always answer Value, and both counts are zero, which reports as symmetric.
 */
using System.Runtime.CompilerServices;
using App.Calculation;

namespace Formulas;

internal class SingleParameterPattern : IParameterPattern, IParameterCounts
{
	private readonly byte code;

	public SingleParameterPattern(ArgumentKind kind)
	{
		byte b = 0;
		switch (kind)
		{
		case ArgumentKind.Reference:
			b = 1;
			break;
		case ArgumentKind.Array:
			b = 32;
			break;
		}
		code = b;
	}

	[SpecialName]
	public ArgumentKind GetLeadingKind()
	{
		return code switch
		{
			1 => ArgumentKind.Reference, 
			32 => ArgumentKind.Array, 
			_ => ArgumentKind.Value, 
		};
	}

	public ArgumentKind GetOddKind(int index)
	{
		return ArgumentKind.Value;
	}

	public ArgumentKind GetEvenKind(int index)
	{
		return ArgumentKind.Value;
	}

	[SpecialName]
	public int GetTrailingCount()
	{
		return 0;
	}

	[SpecialName]
	public int GetLeadingCount()
	{
		return 0;
	}

	[SpecialName]
	public bool IsSymmetric()
	{
		return true;
	}
}
