namespace App.Formatting.Tokens
{
	/// <summary>
	/// A value read from text: a double for a number or a DateTime for a date or time.
	/// </summary>
	internal class ParsedNumber
	{
		internal object Value;

		private readonly Aspose.Cells.CellValueType type;

		internal ParsedNumber(object value, Aspose.Cells.CellValueType type)
		{
			this.Value = value;
			this.type = type;
		}

		/// <summary>
		/// IsNumeric for a number, IsDateTime for a date or time.
		/// </summary>
		internal Aspose.Cells.CellValueType vmethod_0()
		{
			return this.type;
		}
	}
}
