namespace ChartRendering.Model
{
	/// <summary>
	/// A category value as a chart reads it from a cell: the value, its number format and
	/// whether that format is the cell's own.
	/// </summary>
	internal interface IDataPoint
	{
		object GetValue();

		bool IsFormatLinked();

		string GetNumberFormat();
	}
}
