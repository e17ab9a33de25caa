using System;

namespace App.Formatting
{
	/// <summary>
	/// The first letter of the month name ("mmmmm").
	/// </summary>
	internal class MonthNarrowToken : FormatPiece
	{
		internal MonthNarrowToken(FormatContext context, string prefix, string suffix) : base(context, prefix, suffix)
		{
		}

		protected override string FormatPart(DateTime value, double number)
		{
			string name = this.GetCulture().DateTimeFormat.GetMonthName(value.Month);
			return name.Length > 0 ? name.Substring(0, 1) : "";
		}
	}
}
