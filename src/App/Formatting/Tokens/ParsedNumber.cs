namespace App.Formatting.Tokens
{
	/// <summary>
	/// A value read from text: a double for a number or a DateTime for a date or time, with the
	/// built-in format number its text implies (0 when General does).
	/// </summary>
	internal class ParsedNumber
	{
		internal object Value;

		internal int FormatIndex;

		private readonly Aspose.Cells.CellValueType type;

		internal ParsedNumber(object value, Aspose.Cells.CellValueType type, int formatIndex)
		{
			this.Value = value;
			this.type = type;
			this.FormatIndex = formatIndex;
		}

		/// <summary>
		/// IsNumeric for a number, IsDateTime for a date or time.
		/// </summary>
		internal Aspose.Cells.CellValueType GetValueType()
		{
			return this.type;
		}
	}
}
