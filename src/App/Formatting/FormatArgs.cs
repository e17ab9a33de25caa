namespace App.Formatting
{
	/// <summary>
	/// Options of one formatting call.
	/// </summary>
	internal class FormatArgs
	{
		private readonly string overflowText;

		internal FormatArgs(string overflowText)
		{
			this.overflowText = overflowText;
		}

		/// <summary>
		/// The text shown for a value a date section cannot show, such as a negative serial.
		/// </summary>
		internal string GetOverflowText()
		{
			return this.overflowText;
		}
	}
}
