namespace ChartRendering.Model
{
	/// <summary>
	/// A category value as a chart reads it from a cell: the value, its number format and
	/// whether that format is the cell's own.
	/// </summary>
	internal interface IDataPoint
	{
		object imethod_0();

		bool imethod_1();

		string imethod_3();
	}
}
