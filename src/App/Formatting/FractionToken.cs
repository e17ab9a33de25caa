using System;

namespace App.Formatting
{
	/// <summary>
	/// Fractions of a second ("ss.00"): the decimal separator and the given count of digits,
	/// cut, not rounded, from the milliseconds.
	/// </summary>
	internal class FractionToken : FormatPiece
	{
		private readonly int digits;

		internal FractionToken(FormatContext context, string prefix, string suffix, int digits) : base(context, prefix, suffix)
		{
			this.digits = digits;
		}

		public override bool HasTimeField()
		{
			return true;
		}

		protected override string FormatPart(DateTime value, double number)
		{
			string milliseconds = value.Millisecond.ToString("000");
			string shown = this.digits <= 3 ? milliseconds.Substring(0, this.digits) : milliseconds.PadRight(this.digits, '0');
			return this.GetCulture().NumberFormat.NumberDecimalSeparator + shown;
		}
	}
}
