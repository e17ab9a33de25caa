using App.Rendering;
using Aspose.Cells.Render;

namespace ns46
{
	/// <summary>
	/// Placement rules of data labels.
	/// </summary>
	internal class DataLabelLayout
	{
		/// <summary>
		/// The gap in pixels between a label and the point or marker it belongs to.
		/// </summary>
		internal static int int_0 = 2;

		private DataLabelLayout()
		{
		}

		/// <summary>
		/// Where a label goes when its position is left to the chart type: in the middle of
		/// stacked bars and areas, past the end of clustered bars, right of line, scatter,
		/// radar and bubble points.
		/// </summary>
		internal static LabelPosition smethod_10(ChartTypeChart type)
		{
			switch (type)
			{
				case ChartTypeChart.ColumnStacked:
				case ChartTypeChart.Column100PercentStacked:
				case ChartTypeChart.BarStacked:
				case ChartTypeChart.Bar100PercentStacked:
				case ChartTypeChart.Area:
				case ChartTypeChart.AreaStacked:
				case ChartTypeChart.Area100PercentStacked:
				case ChartTypeChart.Area3D:
				case ChartTypeChart.Area3DStacked:
				case ChartTypeChart.Area3D100PercentStacked:
				case ChartTypeChart.Pie:
				case ChartTypeChart.PieExploded:
				case ChartTypeChart.Pie3D:
				case ChartTypeChart.Pie3DExploded:
				case ChartTypeChart.Doughnut:
				case ChartTypeChart.DoughnutExploded:
					return LabelPosition.const_1;
				case ChartTypeChart.Line:
				case ChartTypeChart.LineStacked:
				case ChartTypeChart.Line100PercentStacked:
				case ChartTypeChart.LineWithDataMarkers:
				case ChartTypeChart.LineStackedWithDataMarkers:
				case ChartTypeChart.Line100PercentStackedWithDataMarkers:
				case ChartTypeChart.Line3D:
				case ChartTypeChart.Scatter:
				case ChartTypeChart.ScatterConnectedByLinesWithDataMarker:
				case ChartTypeChart.ScatterConnectedByLinesWithoutDataMarker:
				case ChartTypeChart.ScatterConnectedByCurvesWithDataMarker:
				case ChartTypeChart.ScatterConnectedByCurvesWithoutDataMarker:
				case ChartTypeChart.Radar:
				case ChartTypeChart.RadarWithDataMarkers:
				case ChartTypeChart.RadarFilled:
				case ChartTypeChart.Bubble:
				case ChartTypeChart.Bubble3D:
					return LabelPosition.Right;
			}
			return LabelPosition.OutsideEnd;
		}
	}
}
