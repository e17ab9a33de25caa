using System.Collections;
using System.Runtime.InteropServices;

namespace Aspose.Cells.Charts
{
	/// <summary>
	/// The charts of a worksheet.
	/// </summary>
	[ComVisible(true)]
	public class ChartCollection
	{
		private Worksheet worksheet;

		private ArrayList charts = new ArrayList();

		internal ChartCollection(Worksheet worksheet)
		{
			this.worksheet = worksheet;
		}

		public int Count
		{
			get
			{
				return this.charts.Count;
			}
		}

		public Chart this[int index]
		{
			get
			{
				return (Chart)this.charts[index];
			}
		}

		/// <summary>
		/// Adds a chart placed over the cells from the upper-left cell to the top-left corner of
		/// the lower-right cell, and returns its index.
		/// </summary>
		public int Add(ChartType type, int upperLeftRow, int upperLeftColumn, int lowerRightRow, int lowerRightColumn)
		{
			if (upperLeftRow < 0 || upperLeftColumn < 0 || lowerRightRow <= upperLeftRow || lowerRightColumn <= upperLeftColumn)
			{
				throw new CellsException(ExceptionType.Chart, "Invalid chart position.");
			}
			this.charts.Add(new Chart(this.worksheet, type, upperLeftRow, upperLeftColumn, lowerRightRow, lowerRightColumn));
			return this.charts.Count - 1;
		}

		/// <summary>
		/// True for the chart types that have no plot area box of their own (pie, doughnut and
		/// radar charts): their plot area and walls take neither the grey fill nor the border.
		/// </summary>
		internal static bool IsPieDoughnutOrRadar(ChartType type)
		{
			switch (type)
			{
				case ChartType.Pie:
				case ChartType.Pie3D:
				case ChartType.PiePie:
				case ChartType.PieExploded:
				case ChartType.Pie3DExploded:
				case ChartType.PieBar:
				case ChartType.Doughnut:
				case ChartType.DoughnutExploded:
				case ChartType.Radar:
				case ChartType.RadarWithDataMarkers:
				case ChartType.RadarFilled:
					return true;
				default:
					return false;
			}
		}
	}
}
