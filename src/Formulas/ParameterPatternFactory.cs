/*
 * Turns a text spec into a parameter pattern and caches the result by spec. A one-character spec
 * is a single kind. A longer spec splits on '-' into leading count, trailing count, leading kind,
 * odd kinds and even kinds, and a sixth part selects a segmented pattern. Kinds are the letters V,
 * R and A. Single-kind lists become packed patterns. Longer lists are trimmed to fit seven packed
 * slots, or kept in arrays if they still do not fit.
 */
using System.Collections;
using Aspose.Cells;
using App.Calculation;

namespace Formulas;

internal abstract class ParameterPatternFactory
{
	/// <summary>
	/// Keyed by the full spec text and shared by all calls.
	/// </summary>
	private static Hashtable cache = new Hashtable();

	public static IParameterCounts Create(string spec)
	{
		object cached = cache[spec];
		if (cached != null)
		{
			return (IParameterCounts)cached;
		}
		string[] parts;
		IParameterCounts pattern;
		if (spec.Length == 1)
		{
			pattern = new SingleParameterPattern(ParseKind(spec[0]));
		}
		else
		{
			parts = spec.Split('-');
			if (parts[2].Length != 1)
			{
				throw new CellsException(ExceptionType.Formula, "Invalid parameter configuration: " + spec);
			}
			if (parts.Length > 5)
			{
				// The counts are cast to byte, so values above 255 wrap.
				pattern = new SegmentedParameterPattern(ParseKind(parts[2][0]), ParseKinds(parts[3]), ParseKinds(parts[4]), (byte)int.Parse(parts[0]), (byte)int.Parse(parts[1]), int.Parse(parts[5]));
			}
			else
			{
				if (parts[3].Length == 1 && parts[4].Length == 1)
				{
					// The counts are compared as text here, so "1" and "01" count as different.
					if (parts[0] == parts[1])
					{
						// These two returns skip cache.Add, so each call builds a new object.
						return new PackedRepeatPattern(ParseKind(parts[2][0]), ParseKind(parts[3][0]), ParseKind(parts[4][0]), (byte)int.Parse(parts[0]));
					}
					return new PackedRangedPattern(ParseKind(parts[2][0]), ParseKind(parts[3][0]), ParseKind(parts[4][0]), (byte)int.Parse(parts[0]), (byte)int.Parse(parts[1]));
				}
				pattern = CreatePattern(int.Parse(parts[0]), int.Parse(parts[1]), ParseKind(parts[2][0]), ParseKinds(parts[3]), ParseKinds(parts[4]));
			}
		}
		cache.Add(spec, pattern);
		return pattern;
	}

	private static ArgumentKind ParseKind(char code)
	{
		switch (code)
		{
		case 'V':
			return ArgumentKind.Value;
		case 'R':
			return ArgumentKind.Reference;
		case 'A':
			return ArgumentKind.Array;
		default:
			throw new CellsException(ExceptionType.Formula, "Invalid parameter configuration");
		}
	}

	private static ArgumentKind[] ParseKinds(string codes)
	{
		char[] chars = codes.ToCharArray();
		ArgumentKind[] kinds = new ArgumentKind[chars.Length];
		for (int i = 0; i < kinds.Length; i++)
		{
			kinds[i] = ParseKind(chars[i]);
		}
		return kinds;
	}

	public static IParameterCounts CreatePattern(int leadingCount, int trailingCount, ArgumentKind leading, ArgumentKind[] odd, ArgumentKind[] even)
	{
		// With both counts zero, only the leading kind is kept.
		if (leadingCount == 0 && trailingCount == 0)
		{
			return new SingleParameterPattern(leading);
		}
		if (odd.Length == 1 && even.Length == 1)
		{
			if (leadingCount == trailingCount)
			{
				return new PackedRepeatPattern(leading, odd[0], even[0], (byte)leadingCount);
			}
			return new PackedRangedPattern(leading, odd[0], even[0], (byte)leadingCount, (byte)trailingCount);
		}
		// A trailing run of equal kinds is cut to its first entry, which then repeats for later
		// indexes. Nine odd kinds VVVRRRRRR become VVVR (length 4).
		if (odd.Length > 7)
		{
			ArgumentKind lastOdd = odd[odd.Length - 1];
			int oddLength = odd.Length - 2;
			if (odd[oddLength] == lastOdd)
			{
				oddLength--;
				// If every kind matches, the loop stops at 0 and two entries are kept.
				for (; oddLength > 0 && odd[oddLength] == lastOdd; oddLength--)
				{
				}
			}
			oddLength += 2;
			// Still more than seven entries after trimming, so the kinds stay in arrays behind a
			// count wrapper.
			if (oddLength > 7)
			{
				return new BoundedParameterSequence(new ArrayParameterPattern(leading, odd, even), (byte)leadingCount, (byte)trailingCount);
			}
			ArgumentKind[] trimmedOdd = new ArgumentKind[oddLength];
			System.Array.Copy(odd, 0, trimmedOdd, 0, oddLength);
			odd = trimmedOdd;
		}
		if (even.Length > 7)
		{
			ArgumentKind lastEven = even[even.Length - 1];
			int evenLength = even.Length - 2;
			if (even[evenLength] == lastEven)
			{
				evenLength--;
				for (; evenLength > 0 && even[evenLength] == lastEven; evenLength--)
				{
				}
			}
			evenLength += 2;
			if (evenLength > 7)
			{
				return new BoundedParameterSequence(new ArrayParameterPattern(leading, odd, even), (byte)leadingCount, (byte)trailingCount);
			}
			ArgumentKind[] trimmedEven = new ArgumentKind[evenLength];
			System.Array.Copy(even, 0, trimmedEven, 0, evenLength);
			even = trimmedEven;
		}
		if (leadingCount == trailingCount)
		{
			return new PackedRepeatPattern(leading, odd, even, (byte)leadingCount);
		}
		return new PackedRangedPattern(leading, odd, even, (byte)leadingCount, (byte)trailingCount);
	}
}
