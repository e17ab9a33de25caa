namespace App.Formatting.Tokens
{
	/// <summary>
	/// One cached cell of an external sheet's row: its column and its value (a double, a string,
	/// a bool, an error code or null).
	/// </summary>
	internal class CellData
	{
		internal int Column;

		internal object Value;

		internal CellData(int column, object value)
		{
			this.Column = column;
			this.Value = value;
		}
	}
}
