using System.Drawing;
using App.Rendering;
using Aspose.Cells.Render;

namespace ChartRendering.Model
{
	/// <summary>
	/// A series as the renderer draws it: its type and axis group, its points, and the formats of
	/// its line, fill, marker, labels, error bars and the lines and bars that go with it.
	/// </summary>
	internal class ChartSeries
	{
		internal Chart2 Chart;

		internal int Index;

		internal string Name = "";

		internal ChartTypeChart Type;

		internal AxisGroup axisGroup = AxisGroup.Primary;

		internal int GapWidth = 150;

		internal int Overlap;

		internal BarShape BarShape = BarShape.Rectangle2;

		internal int BubbleScale = 100;

		internal BubbleSizeMode SizeRepresents = BubbleSizeMode.Area;

		internal bool ShowNegativeBubbles;

		internal bool Smooth;

		internal bool IsColorVaried;

		internal bool HasDropLines;

		internal bool HasSeriesLines;

		internal bool HasUpDownBars;

		internal bool hasHighLowLines;

		/// <summary>
		/// The size of the series' entry in a legend or data table, set when that is laid out.
		/// </summary>
		internal Size entrySize;

		/// <summary>
		/// Which colour scheme of the chart varied colours come from.
		/// </summary>
		internal int colorScheme;

		private DataPointCollection points;

		internal ChartLineFormat line = new ChartLineFormat();

		internal ChartFillFormat fill = new ChartFillFormat();

		internal ChartMarker Marker = new ChartMarker();

		internal DataLabel dataLabel;

		/// <summary>
		/// The Y and X error bars; a series without them keeps bars that show no end.
		/// </summary>
		internal ErrorBars yErrorBars = new ErrorBars();

		internal ErrorBars xErrorBars = new ErrorBars();

		internal ChartLineFormat dropLines = new ChartLineFormat();

		internal ChartLineFormat highLowLines = new ChartLineFormat();

		internal ChartLineFormat seriesLines = new ChartLineFormat();

		internal ChartBarFormat upBars = new ChartBarFormat(null);

		internal ChartBarFormat downBars = new ChartBarFormat(null);

		internal ChartSeries()
		{
			this.points = new DataPointCollection(this);
			this.yErrorBars.DisplayType = ErrorBarDisplayType2.None;
			this.xErrorBars.DisplayType = ErrorBarDisplayType2.None;
			this.xErrorBars.isVertical = false;
		}

		internal DataPointCollection Points
		{
			get
			{
				return this.points;
			}
		}

		/// <summary>
		/// The chart's series, over which stacks are summed.
		/// </summary>
		internal SeriesCollection NSeries
		{
			get
			{
				return this.Chart.GetSeries();
			}
		}

		internal DataPointCollection GetPoints()
		{
			return this.points;
		}

		internal DataLabel GetDataLabel()
		{
			return this.dataLabel;
		}

		internal ErrorBars GetYErrorBars()
		{
			return this.yErrorBars;
		}

		internal ErrorBars GetXErrorBars()
		{
			return this.xErrorBars;
		}

		internal ChartLineFormat GetLine()
		{
			return this.line;
		}

		internal ChartFillFormat GetFill()
		{
			return this.fill;
		}

		internal ChartMarker GetMarker()
		{
			return this.Marker;
		}

		internal ChartLineFormat GetDropLines()
		{
			return this.dropLines;
		}

		internal ChartLineFormat GetHighLowLines()
		{
			return this.highLowLines;
		}

		internal ChartBarFormat GetUpBars()
		{
			return this.upBars;
		}

		internal ChartBarFormat GetDownBars()
		{
			return this.downBars;
		}

		internal ChartLineFormat GetSeriesLines()
		{
			return this.seriesLines;
		}

		internal AxisGroup GetAxisGroup()
		{
			return this.axisGroup;
		}

		internal ChartTypeChart GetChartType()
		{
			return this.Type;
		}

		internal bool IsOneOfTypes(ChartTypeChart[] types)
		{
			return System.Array.IndexOf(types, this.Type) >= 0;
		}

		/// <summary>
		/// True for the types drawn as lines with markers, whose legend key is a stroke.
		/// </summary>
		internal bool IsLineType()
		{
			return this.IsOneOfTypes(new ChartTypeChart[] { ChartTypeChart.Line, ChartTypeChart.LineStacked, ChartTypeChart.Line100PercentStacked, ChartTypeChart.LineWithDataMarkers, ChartTypeChart.LineStackedWithDataMarkers, ChartTypeChart.Line100PercentStackedWithDataMarkers, ChartTypeChart.Line3D, ChartTypeChart.Radar, ChartTypeChart.RadarWithDataMarkers, ChartTypeChart.Scatter, ChartTypeChart.ScatterConnectedByLinesWithDataMarker, ChartTypeChart.ScatterConnectedByLinesWithoutDataMarker, ChartTypeChart.ScatterConnectedByCurvesWithDataMarker, ChartTypeChart.ScatterConnectedByCurvesWithoutDataMarker, ChartTypeChart.StockHighLowClose, ChartTypeChart.StockOpenHighLowClose, ChartTypeChart.StockVolumeHighLowClose, ChartTypeChart.StockVolumeOpenHighLowClose });
		}

		/// <summary>
		/// True for the stacked types, whose values add up point by point.
		/// </summary>
		internal bool IsStacked()
		{
			return this.IsOneOfTypes(new ChartTypeChart[] { ChartTypeChart.AreaStacked, ChartTypeChart.Area3DStacked, ChartTypeChart.BarStacked, ChartTypeChart.Bar3DStacked, ChartTypeChart.ColumnStacked, ChartTypeChart.Column3DStacked, ChartTypeChart.LineStacked, ChartTypeChart.LineStackedWithDataMarkers, ChartTypeChart.ConeStacked, ChartTypeChart.ConicalBarStacked, ChartTypeChart.CylinderStacked, ChartTypeChart.CylindricalBarStacked, ChartTypeChart.PyramidStacked, ChartTypeChart.PyramidBarStacked });
		}

		/// <summary>
		/// True for the 100% stacked types, whose stacks are shares of the category total.
		/// </summary>
		internal bool IsPercentStacked()
		{
			return this.IsOneOfTypes(new ChartTypeChart[] { ChartTypeChart.Area100PercentStacked, ChartTypeChart.Area3D100PercentStacked, ChartTypeChart.Bar100PercentStacked, ChartTypeChart.Bar3D100PercentStacked, ChartTypeChart.Column100PercentStacked, ChartTypeChart.Column3D100PercentStacked, ChartTypeChart.Line100PercentStacked, ChartTypeChart.Line100PercentStackedWithDataMarkers, ChartTypeChart.Cone100PercentStacked, ChartTypeChart.ConicalBar100PercentStacked, ChartTypeChart.Cylinder100PercentStacked, ChartTypeChart.CylindricalBar100PercentStacked, ChartTypeChart.Pyramid100PercentStacked, ChartTypeChart.PyramidBar100PercentStacked });
		}

		/// <summary>
		/// True for the types whose X values are numbers, so a logarithmic category axis applies.
		/// </summary>
		internal bool HasNumericXValues()
		{
			return this.IsOneOfTypes(new ChartTypeChart[] { ChartTypeChart.Scatter, ChartTypeChart.ScatterConnectedByLinesWithDataMarker, ChartTypeChart.ScatterConnectedByLinesWithoutDataMarker, ChartTypeChart.ScatterConnectedByCurvesWithDataMarker, ChartTypeChart.ScatterConnectedByCurvesWithoutDataMarker, ChartTypeChart.Bubble, ChartTypeChart.Bubble3D });
		}

		/// <summary>
		/// True when the series' labels show only its name, so an area gets one label in its
		/// middle rather than one per point.
		/// </summary>
		internal bool ShowsSeriesNameOnly()
		{
			return this.dataLabel != null && this.dataLabel.IsSeriesNameShown && !this.dataLabel.IsValueShown && !this.dataLabel.IsCategoryNameShown && !this.dataLabel.IsPercentageShown;
		}

		internal bool HasHighLowLines()
		{
			return this.hasHighLowLines;
		}

		internal int GetColorScheme()
		{
			return this.colorScheme;
		}
	}
}
