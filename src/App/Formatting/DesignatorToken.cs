using System;

namespace App.Formatting
{
	/// <summary>
	/// The morning or afternoon designator of a 12-hour time ("AM/PM", "A/P").
	/// </summary>
	internal class DesignatorToken : FormatPiece
	{
		private readonly string morning;

		private readonly string afternoon;

		internal DesignatorToken(FormatContext context, string prefix, string suffix, string morning, string afternoon) : base(context, prefix, suffix)
		{
			this.morning = morning;
			this.afternoon = afternoon;
		}

		public override bool HasTimeField()
		{
			return true;
		}

		protected override string FormatPart(DateTime value, double number)
		{
			return value.Hour < 12 ? this.morning : this.afternoon;
		}
	}
}
