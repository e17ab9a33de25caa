using System;

namespace App.Formatting
{
	/// <summary>
	/// Elapsed time in whole hours, minutes or seconds ("[h]", "[mm]", "[ss]"), counted from serial
	/// 0 and so not wrapping at a day, padded with zeros to width digits.
	/// </summary>
	internal class ElapsedToken : FormatPiece
	{
		private readonly int unit;

		private readonly int width;

		/// <summary>
		/// unit is 0 for hours, 1 for minutes and 2 for seconds.
		/// </summary>
		internal ElapsedToken(FormatContext context, string prefix, string suffix, int unit, int width) : base(context, prefix, suffix)
		{
			this.unit = unit;
			this.width = width;
		}

		public override bool HasTimeField()
		{
			return true;
		}

		protected override string FormatPart(DateTime value, double number)
		{
			// Whole seconds, rounded as the seconds the section shows.
			double seconds = Math.Floor(number * 86400.0 + 0.5);
			double count;
			switch (this.unit)
			{
				case 0:
					count = Math.Floor(seconds / 3600.0);
					break;
				case 1:
					count = Math.Floor(seconds / 60.0);
					break;
				default:
					count = seconds;
					break;
			}
			return count.ToString("0", System.Globalization.CultureInfo.InvariantCulture).PadLeft(this.width, '0');
		}
	}
}
