/*
 * Answers which argument kind each parameter position takes, from three stored arrays: one kind
 * for the leading parameter and per-index lists for odd and even positions. An index past a list's
 * end gets that list's last kind, so the last entry repeats.
 */
using System.Runtime.CompilerServices;
using App.Calculation;

namespace Formulas;

internal class ArrayParameterPattern : IParameterPattern
{
	private readonly ArgumentKind leadingKind;

	private readonly ArgumentKind[] oddKinds;

	private readonly ArgumentKind[] evenKinds;

	public ArrayParameterPattern(ArgumentKind leading, ArgumentKind[] odd, ArgumentKind[] even)
	{
		leadingKind = leading;
		oddKinds = odd;
		evenKinds = even;
	}

	[SpecialName]
	public ArgumentKind GetLeadingKind()
	{
		return leadingKind;
	}

	public ArgumentKind GetOddKind(int index)
	{
		if (index < oddKinds.Length)
		{
			return oddKinds[index];
		}
		// For example, index 9 on a three-entry list returns entry 2.
		return oddKinds[oddKinds.Length - 1];
	}

	public ArgumentKind GetEvenKind(int index)
	{
		if (index < evenKinds.Length)
		{
			return evenKinds[index];
		}
		return evenKinds[evenKinds.Length - 1];
	}
}
