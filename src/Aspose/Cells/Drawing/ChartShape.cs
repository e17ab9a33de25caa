namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// The shape that holds a chart on a worksheet.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(true)]
	public class ChartShape : Shape
	{
		private Aspose.Cells.Charts.Chart chart;

		internal ChartShape(ShapeCollection shapes, Aspose.Cells.Charts.Chart chart)
			: base(shapes, MsoDrawingType.Chart, shapes)
		{
			this.chart = chart;
		}

		internal Aspose.Cells.Charts.Chart GetChart()
		{
			return chart;
		}
	}
}
