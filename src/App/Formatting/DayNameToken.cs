using System;

namespace App.Formatting
{
	/// <summary>
	/// The day name written with A letters: "aaa" short, "aaaa" in full.
	/// </summary>
	internal class DayNameToken : FormatPiece
	{
		private readonly bool fullName;

		internal DayNameToken(FormatContext context, string prefix, string suffix, bool fullName) : base(context, prefix, suffix)
		{
			this.fullName = fullName;
		}

		protected override string FormatPart(DateTime value, double number)
		{
			System.Globalization.DateTimeFormatInfo info = this.GetCulture().DateTimeFormat;
			return this.fullName ? info.GetDayName(value.DayOfWeek) : info.GetAbbreviatedDayName(value.DayOfWeek);
		}
	}
}
