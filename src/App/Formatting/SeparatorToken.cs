/*
 * Number-format part that uses the invariant decimal separator. Scale rounds away from zero to the
 * configured decimals, capped at 15; FindSeparator records the first separator; ReadDigits uses
 * that position to split integer digits from fraction digits.
 */
using App.Helpers;

namespace App.Formatting
{
	internal class SeparatorToken : FormatPart
	{
		internal SeparatorToken(FormatContext context, string format) : base(context, format)
		{
		}
		protected override double Scale(double value)
		{
			if (value == 0.0)
				return 0.0;
			return RoundingHelper.RoundAwayFromZero(value, System.Math.Min(numberOptions.GetDecimals(), 15));
		}
		protected override char[] FindSeparator(char[] chars, int[] starts, int[] lengths)
		{
			for (int i = 0; i < chars.Length; i++)
			{
				if (chars[i] == this.GetInvariantSeparator())
				{
					starts[1] = i;
					lengths[1] = 1;
					break;
				}
			}
			return chars;
		}
		protected override void ReadDigits(char[] chars, int start, int end, ParseOutput output)
		{
			this.numberOptions.SetSeparatorPosition(-1);
			while (start < end)
			{
				start = this.ReadUnit(chars, start, end, output);
			}
			if (this.numberOptions.GetSeparatorPosition() < 0)
			{
				// With no separator found, the whole pattern is the integer part.
				output.SetIntegerPart(true, output.GetPattern().Length);
				return;
			}
			output.SetIntegerPart(false, this.numberOptions.GetSeparatorPosition() + 1);
		}
	}
}
