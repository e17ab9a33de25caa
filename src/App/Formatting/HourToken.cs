using System;
using System.Globalization;

namespace App.Formatting
{
	/// <summary>
	/// A run of date and time letters already rewritten for DateTime formatting (M month, m
	/// minute, H or h hour), with its separators and escaped literal text.
	/// </summary>
	internal class HourToken : FormatElement
	{
		private string pattern;

		private readonly bool invariant;

		/// <summary>
		/// With invariant set, names and separators come from the invariant culture instead of the
		/// section's.
		/// </summary>
		internal HourToken(FormatContext context, string pattern, bool invariant) : base(context, pattern)
		{
			this.invariant = invariant;
		}

		public override bool HasTimeField()
		{
			return true;
		}

		protected override void ParseFormat(char[] format, int start, int end)
		{
			// A single letter alone would be read as a standard format; '%' marks it custom.
			this.pattern = end - start == 1 ? "%" + format[start] : new string(format, start, end - start);
		}

		internal override FormatResult Format(FormatArgs args, DateTime value, double number, bool round)
		{
			this.formatResult.Reset();
			CultureInfo culture = this.invariant ? CultureInfo.InvariantCulture : this.GetCulture();
			this.formatResult.SetText(TokenKind.Date, this.pattern == null ? "" : value.ToString(this.pattern, culture));
			return this.formatResult;
		}
	}
}
