using System.Collections;
using System.Drawing;
using App.Formatting.Tokens;
using App.Rendering;
using App.DrawingSurfaces;
using Aspose.Cells.Render;
using ChartRendering;
using ChartRendering.Helpers;

namespace ChartRendering.Model
{
	/// <summary>
	/// A chart as the renderer lays it out and draws it: its type and 3-D view, its axes, series
	/// and areas, and the drawing surface it is drawn on. As the item an image renderer draws, it
	/// takes that renderer as its Host and draws itself on it.
	/// </summary>
	internal class Chart2 : ISparklineItem
	{
		internal ChartTypeChart Type;

		/// <summary>
		/// The size of the chart area in pixels.
		/// </summary>
		internal int Width;

		internal int Height;

		internal int Rotation = 20;

		internal int Elevation = 15;

		internal int DepthPercent = 100;

		internal int GapDepth = 150;

		internal int GapWidth = 150;

		internal int HeightPercent = 100;

		internal bool AutoScaling = true;

		internal bool IsDataTableShown;

		internal int FirstSliceAngle;

		internal bool date1904;

		/// <summary>
		/// The depth of a 3-D pie as a share of its height, set when the pie is fitted.
		/// </summary>
		internal float pieDepth;

		/// <summary>
		/// True when each series is drawn in its own pass, so a pass draws only the series it
		/// was asked for.
		/// </summary>
		internal bool drawsEachSeries = true;

		internal ChartAxis categoryAxis;

		internal ChartAxis valueAxis;

		internal ChartAxis secondCategoryAxis;

		internal ChartAxis secondValueAxis;

		internal ChartAxis seriesAxis;

		internal SeriesCollection series = new SeriesCollection();

		internal ChartBarFormat chartArea;

		internal ChartBarFormat plotArea;

		internal ChartWalls walls;

		internal ChartWalls floor;

		internal ChartWalls plotBox;

		internal ArrayList palettes = new ArrayList();

		internal IGraphicsContext graphics;

		internal ChartLegend ChartDataTable;

		internal CalculationOptions options;

		private bool visible = true;

		internal Chart2()
		{
			this.chartArea = new ChartBarFormat(this);
			this.plotArea = new ChartBarFormat(this);
			this.walls = new ChartWalls(this);
			this.floor = new ChartWalls(this);
			this.plotBox = new ChartWalls(this);
			this.ChartDataTable = new ChartLegend(this);
			// The default scheme: the chart fill colours of the default 97-2003 palette.
			this.palettes.Add(new ChartPalette(new Color[] { Color.FromArgb(0x99, 0x99, 0xFF), Color.FromArgb(0x99, 0x33, 0x66), Color.FromArgb(0xFF, 0xFF, 0xCC), Color.FromArgb(0xCC, 0xFF, 0xFF), Color.FromArgb(0x66, 0x00, 0x66), Color.FromArgb(0xFF, 0x80, 0x80), Color.FromArgb(0x00, 0x66, 0xCC), Color.FromArgb(0xCC, 0xCC, 0xFF) }));
		}

		internal ChartAxis GetCategoryAxis()
		{
			return this.categoryAxis;
		}

		internal ChartAxis GetSecondCategoryAxis()
		{
			return this.secondCategoryAxis;
		}

		internal ChartAxis GetValueAxis()
		{
			return this.valueAxis;
		}

		internal ChartAxis GetSecondValueAxis()
		{
			return this.secondValueAxis;
		}

		internal ChartAxis GetSeriesAxis()
		{
			return this.seriesAxis;
		}

		internal ChartBarFormat GetChartArea()
		{
			return this.chartArea;
		}

		internal ChartWalls GetWalls()
		{
			return this.walls;
		}

		internal ChartWalls GetFloor()
		{
			return this.floor;
		}

		/// <summary>
		/// The data table under the plot area.
		/// </summary>
		internal ChartLegend GetDataTable()
		{
			return this.ChartDataTable;
		}

		internal SeriesCollection GetSeries()
		{
			return this.series;
		}

		internal ChartBarFormat GetPlotArea()
		{
			return this.plotArea;
		}

		/// <summary>
		/// The 3-D plot box.
		/// </summary>
		internal ChartWalls GetPlotBox()
		{
			return this.plotBox;
		}

		/// <summary>
		/// The palette of a colour scheme; an unknown scheme takes the first.
		/// </summary>
		internal ChartPalette GetPalette(int scheme)
		{
			if (scheme < 0 || scheme >= this.palettes.Count)
			{
				scheme = 0;
			}
			return (ChartPalette)this.palettes[scheme];
		}

		internal int GetFirstSliceAngle()
		{
			return this.FirstSliceAngle;
		}

		internal void SetPieDepth(float depth)
		{
			this.pieDepth = depth;
		}

		/// <summary>
		/// The 3-D family a chart type is drawn by, 0 for the flat types: 1 columns in depth rows,
		/// 2 clustered, 3 stacked and 4 100% stacked columns, 5 clustered, 6 stacked and 7 100%
		/// stacked bars, 8 lines, 9 areas, 10 stacked and 11 100% stacked areas. Cylinders, cones
		/// and pyramids take the family of their column or bar.
		/// </summary>
		private static int GetFamily3D(ChartTypeChart type)
		{
			string name = type.ToString();
			if (name.StartsWith("Pie") || name.StartsWith("Bubble") || name.StartsWith("Surface"))
			{
				return 0;
			}
			bool isShape = name.StartsWith("Cyl") || name.StartsWith("Con") || name.StartsWith("Pyr");
			if (name.EndsWith("Column3D"))
			{
				return 1;
			}
			if (name.Contains("Bar") && (name.Contains("3D") || isShape))
			{
				return name.EndsWith("100PercentStacked") ? 7 : (name.EndsWith("Stacked") ? 6 : 5);
			}
			if (name.StartsWith("Column3D") || isShape)
			{
				return name.EndsWith("100PercentStacked") ? 4 : (name.EndsWith("Stacked") ? 3 : 2);
			}
			if (name == "Line3D")
			{
				return 8;
			}
			if (name.StartsWith("Area3D"))
			{
				return name.EndsWith("100PercentStacked") ? 11 : (name.EndsWith("Stacked") ? 10 : 9);
			}
			return 0;
		}

		/// <summary>
		/// Fills the series members the type's renderer reads: stacks overlap fully, each series
		/// has a default label, and 3-D types get a series axis.
		/// </summary>
		private void PrepareSeries()
		{
			string name = this.Type.ToString();
			if (Chart2.GetFamily3D(this.Type) > 0 && this.seriesAxis == null)
			{
				this.seriesAxis = new ChartAxis();
				this.seriesAxis.Chart = this;
			}
			foreach (ChartSeries each in this.series.GetList())
			{
				if (each.IsStacked() || each.IsPercentStacked())
				{
					each.Overlap = 100;
				}
				if (name.StartsWith("Scatter"))
				{
					// Scatter points stand at their X values, each with a marker in its colour
					// (none where the type says so), joined by a line except in a plain scatter.
					this.categoryAxis.AxisBetweenCategories = false;
					for (int i = 0; i < each.Points.Count; i++)
					{
						DataPoint2 point = each.Points.GetPoint(i);
						// A line of no colour draws nothing.
						point.line.Color = name == "Scatter" ? Color.Empty : point.fill.ForegroundColor;
						point.line.LineStyle.Width = 2;
						point.line.Formatting = name == "Scatter" ? FormattingMode.None : FormattingMode.Custom;
						point.marker.MarkerStyle = name.EndsWith("WithoutDataMarker") ? MarkerStyle.None : MarkerStyle.Automatic;
						point.marker.fill.Formatting = FormattingMode.Custom;
						point.marker.fill.ForegroundColor = point.fill.ForegroundColor;
					}
				}
				if (name.EndsWith("WithDataMarkers"))
				{
					// A line or radar type with markers marks each point in its colour (radars draw
					// the series' marker).
					for (int i = 0; i < each.Points.Count; i++)
					{
						DataPoint2 point = each.Points.GetPoint(i);
						foreach (ChartMarker marker in new ChartMarker[] { point.marker, each.Marker })
						{
							marker.MarkerStyle = MarkerStyle.Automatic;
							marker.fill.Formatting = FormattingMode.Custom;
							marker.fill.ForegroundColor = point.fill.ForegroundColor;
						}
					}
				}
				if (this.Type == ChartTypeChart.StockHighLowClose || this.Type == ChartTypeChart.StockOpenHighLowClose)
				{
					// A stock chart is a line chart whose series draw no line: high-low lines
					// join each category's highest and lowest points (each pass walks all the
					// series to find them), and with an opening series
					// up bars (white) and down bars (black) run from the first to the last.
					each.Type = ChartTypeChart.LineWithDataMarkers;
					this.drawsEachSeries = false;
					each.hasHighLowLines = true;
					each.highLowLines.Formatting = FormattingMode.Custom;
					each.highLowLines.Color = Color.Black;
					each.highLowLines.LineStyle.Width = 1;
					each.HasUpDownBars = this.Type == ChartTypeChart.StockOpenHighLowClose;
					Chart2.FormatUpDownBars(each.upBars, Color.White);
					Chart2.FormatUpDownBars(each.downBars, Color.Black);
					for (int i = 0; i < each.Points.Count; i++)
					{
						each.Points.GetPoint(i).line.Color = Color.Empty;
					}
				}
				// The 3-D bars measure their labels by the series' default label.
				if (each.dataLabel == null)
				{
					each.dataLabel = new DataLabel(null);
				}
			}
		}

		private static void FormatUpDownBars(ChartBarFormat bar, Color color)
		{
			bar.fill.Formatting = FormattingMode.Custom;
			bar.fill.ForegroundColor = color;
			bar.line.Formatting = FormattingMode.Custom;
			bar.line.Color = Color.Black;
			bar.line.LineStyle.Width = 1;
		}

		/// <summary>
		/// Widens a value range to what stacked series span: each category's sums of positive and
		/// of negative values, or -100 to 100 per cent for 100% stacks.
		/// </summary>
		internal void WidenToStackTotals(ref double low, ref double high)
		{
			if (this.series.Count == 0 || !this.series[0].IsStacked() && !this.series[0].IsPercentStacked())
			{
				return;
			}
			for (int i = 0; i < this.series.GetCategoryCount(); i++)
			{
				double positive;
				double negative;
				StackedChartRenderer.GetStackedTotalsAtIndex(this.series, i, out positive, out negative);
				bool percent = this.series[0].IsPercentStacked();
				low = System.Math.Min(low, percent ? (negative < 0.0 ? -100.0 : 0.0) : negative);
				high = System.Math.Max(high, percent ? (positive > 0.0 ? 100.0 : 0.0) : positive);
			}
		}

		internal bool DrawsEachSeries()
		{
			return this.drawsEachSeries;
		}

		/// <summary>
		/// True when dates count from 1904 rather than 1900.
		/// </summary>
		internal bool IsDate1904()
		{
			return this.date1904;
		}

		/// <summary>
		/// The formatting options of the workbook, which label values are formatted with.
		/// </summary>
		internal CalculationOptions GetOptions()
		{
			return this.options;
		}

		internal IGraphicsContext GetGraphics()
		{
			return this.graphics;
		}

		public IGraphicsContext Host
		{
			get
			{
				return this.graphics;
			}
			set
			{
				this.graphics = value;
			}
		}

		public bool Visible
		{
			get
			{
				return this.visible;
			}
			set
			{
				this.visible = value;
			}
		}

		public int Priority
		{
			get
			{
				return 0;
			}
		}

		/// <summary>
		/// Draws the chart on its Host: the chart area, the plot area, and the series, each type
		/// handed to its renderer (pies and doughnuts, radars, the 3-D families, then the flat
		/// columns, bars, areas, lines, scatters and bubbles), with their data labels.
		/// A plot area the layout left empty takes the middle eight tenths of the chart.
		/// </summary>
		public void Draw()
		{
			IGraphicsContext context = this.graphics;
			RectangleF area = new RectangleF(0f, 0f, (float)this.Width, (float)this.Height);
			BrushFactory.FillRectangle(context, area, this.chartArea.GetFill());
			// The outline stands on the last pixel row and column, inside the image.
			PenFactory.DrawOutline(context, new RectangleF(0f, 0f, this.Width - 1, this.Height - 1), this.chartArea.GetLine());
			if (this.plotArea.layoutBounds.IsEmpty)
			{
				this.plotArea.layoutBounds = new Rectangle(this.Width / 10, this.Height / 10, this.Width * 8 / 10, this.Height * 8 / 10);
			}
			if (this.IsDataTableShown)
			{
				// The data table takes the bottom of the plot area, its series names to the left
				// of the value columns, which line up with the plot's categories.
				ChartLegend table = this.ChartDataTable;
				Rectangle bounds = this.plotArea.layoutBounds;
				table.seriesBlockSize = DataTableRenderer.MeasureLegendSize(context, table, bounds);
				table.headerHeight = DataTableRenderer.MeasureTableHeight(context, table, bounds);
				int tableHeight = table.seriesBlockSize.Height + table.headerHeight;
				this.plotArea.layoutBounds = new Rectangle(bounds.X + table.seriesBlockSize.Width, bounds.Y, bounds.Width - table.seriesBlockSize.Width, bounds.Height - tableHeight);
				table.drawBounds = new Rectangle(bounds.X + table.seriesBlockSize.Width, bounds.Bottom - tableHeight, bounds.Width - table.seriesBlockSize.Width, tableHeight);
				DataTableRenderer.DrawDataTable(context, table, false);
			}
			switch (this.Type)
			{
				case ChartTypeChart.Pie:
				case ChartTypeChart.PieExploded:
				case ChartTypeChart.Pie3D:
				case ChartTypeChart.Pie3DExploded:
				case ChartTypeChart.Doughnut:
				case ChartTypeChart.DoughnutExploded:
					if (this.series.Count > 0)
					{
						Rectangle pie = this.plotArea.layoutBounds;
						if (this.Type != ChartTypeChart.Pie3D && this.Type != ChartTypeChart.Pie3DExploded)
						{
							// A flat pie is seen from straight above, so ResolvePieArea fits it round.
							this.Elevation = 90;
						}
						PieLayout.InsetForPie3D(this, ref pie);
						this.plotArea.layoutBounds = pie;
						PieLayout.RenderPie(context, this);
					}
					return;
			}
			this.PrepareSeries();
			int family3D = Chart2.GetFamily3D(this.Type);
			bool isColumn3D = family3D > 0;
			bool isRadar = this.Type == ChartTypeChart.Radar || this.Type == ChartTypeChart.RadarWithDataMarkers || this.Type == ChartTypeChart.RadarFilled;
			if (!isColumn3D && !isRadar)
			{
				PlotAreaRenderer.DrawPlotArea(context, this.plotArea);
			}
			if (this.valueAxis == null || this.categoryAxis == null || this.valueAxis.MaxValue <= this.valueAxis.MinValue)
			{
				return;
			}
			if (isRadar)
			{
				// The radar's circle takes the largest square in the middle of the plot area.
				Rectangle plotBounds = this.plotArea.layoutBounds;
				int side = System.Math.Min(plotBounds.Width, plotBounds.Height);
				Rectangle square = new Rectangle(plotBounds.X + (plotBounds.Width - side) / 2, plotBounds.Y + (plotBounds.Height - side) / 2, side, side);
				ArrayList radarLabels = new ArrayList();
				foreach (ChartSeries each in this.series.GetSeriesOfTypes(AxisGroup.Primary, new ChartTypeChart[] { ChartTypeChart.Radar, ChartTypeChart.RadarWithDataMarkers, ChartTypeChart.RadarFilled }))
				{
					radarLabels.AddRange(RadarChartRenderer.DrawRadarSeries(context, each, square, this.series.GetCategoryCount()));
				}
				RadarChartRenderer.DrawDataLabels(context, this, radarLabels);
				return;
			}
			Rectangle plot = this.plotArea.layoutBounds;
			if ((this.Type == ChartTypeChart.Bubble || this.Type == ChartTypeChart.Bubble3D) && this.series.Count > 0)
			{
				// The automatic bounds widen so that the bubbles at the edges fit; AutoScaleAxes
				// adds the new bounds at the ends of the axes' ticks, which are built first.
				AxisScaleHelper.RefreshValueAxis(context, this.valueAxis, this.series[0], false);
				AxisScaleHelper.RefreshXAxis(context, this.categoryAxis, plot, this.series.GetCategoryCount(), false, this.series[0]);
				BubbleChartRenderer.AutoScaleAxes(context, this.series, plot, this.series.GetCategoryCount(), true, true, this.categoryAxis.isAutoMax, this.categoryAxis.isAutoMin, true, true, this.valueAxis.isAutoMax, this.valueAxis.isAutoMin);
			}
			double cross = this.valueAxis.GetCrossValue();
			double min = this.valueAxis.ToScale(this.valueAxis.MinValue);
			double max = this.valueAxis.ToScale(this.valueAxis.MaxValue);
			if (isColumn3D)
			{
				// The plot box is fitted into the plot area, its floor, walls and corners drawn,
				// then the family's shapes stand in it on the crossing value. Bars lie along the
				// box's width, all others stand on its floor.
				bool isBar = family3D >= 5 && family3D <= 7;
				ChartPlacer.PlaceChart(this, plot, isBar);
				ChartPlacer.DrawBar3D(context, this, isBar);
				float floor = (float)((double)this.plotBox.Y - (this.valueAxis.ToScale(cross) - min) / (max - min) * (double)this.plotBox.Height);
				float left = (float)((double)this.plotBox.X + (this.valueAxis.ToScale(cross) - min) / (max - min) * (double)this.plotBox.Width);
				int count = this.series.GetCategoryCount();
				switch (family3D)
				{
					case 1:
						StackedChartRenderer.DrawColumns3D(context, this, floor, cross, count);
						break;
					case 2:
						StackedChartRenderer.DrawCategoryLines(context, this, floor, cross, count);
						break;
					case 3:
						StackedChartRenderer.DrawClippedSeries(context, this, cross, count);
						break;
					case 4:
						StackedChartRenderer.DrawColumns(context, this, cross, count);
						break;
					case 5:
						BarChartLayout.PlaceLineMarkers(context, this, left, cross, count);
						break;
					case 6:
						BarChartLayout.PlaceFloatingBars(context, this, cross, count);
						break;
					case 7:
						BarChartLayout.PlacePercentFloatingBars(context, this, cross, count);
						break;
					case 8:
						StackedChartRenderer.DrawColumns3DLogarithmic(context, this, floor, cross, count);
						break;
					case 9:
						ChartSeriesGeometry.Draw3DColumns(context, this, floor, cross, count);
						break;
					default:
						ChartSeriesGeometry.Draw3DStackedColumns(context, this, floor, cross, count, family3D == 11);
						break;
				}
				return;
			}
			float baseline = (float)((double)plot.Bottom - (this.valueAxis.ToScale(cross) - min) / (max - min) * (double)plot.Height);
			int categoryCount = this.series.GetCategoryCount();
			ArrayList layouts = new ArrayList();
			foreach (ChartSeries each in this.series.GetSeriesOfTypes(AxisGroup.Primary, new ChartTypeChart[] { ChartTypeChart.Column }))
			{
				layouts.AddRange(StackedChartRenderer.GetBarLayouts(context, each, plot, baseline, cross, categoryCount));
			}
			foreach (ChartSeries each in this.series.GetSeriesOfTypes(AxisGroup.Primary, new ChartTypeChart[] { ChartTypeChart.ColumnStacked }))
			{
				layouts.AddRange(StackedChartRenderer.BuildColumnBars(context, each, plot, categoryCount));
			}
			foreach (ChartSeries each in this.series.GetSeriesOfTypes(AxisGroup.Primary, new ChartTypeChart[] { ChartTypeChart.Column100PercentStacked }))
			{
				layouts.AddRange(StackedChartRenderer.DrawStackedColumnChart(context, each, plot, categoryCount));
			}
			StackedChartRenderer.DrawDataLabels2(context, this, layouts);
			// Bars run from the crossing value's column to the right.
			float baseX = (float)((double)plot.Left + (this.valueAxis.ToScale(cross) - min) / (max - min) * (double)plot.Width);
			ArrayList bars = new ArrayList();
			foreach (ChartSeries each in this.series.GetSeriesOfTypes(AxisGroup.Primary, new ChartTypeChart[] { ChartTypeChart.Bar }))
			{
				bars.AddRange(BarChartLayout.LayoutClusteredBars(context, this, each, plot, baseX, cross, categoryCount));
			}
			foreach (ChartSeries each in this.series.GetSeriesOfTypes(AxisGroup.Primary, new ChartTypeChart[] { ChartTypeChart.BarStacked }))
			{
				bars.AddRange(BarChartLayout.LayoutStackedBars(context, this, each, plot, categoryCount));
			}
			foreach (ChartSeries each in this.series.GetSeriesOfTypes(AxisGroup.Primary, new ChartTypeChart[] { ChartTypeChart.Bar100PercentStacked }))
			{
				bars.AddRange(BarChartLayout.LayoutPercentStackedBars(context, this, each, plot, categoryCount));
			}
			BarChartLayout.RenderLayoutBars(context, this, plot, bars);
			ArrayList labels = new ArrayList();
			foreach (ChartSeries each in this.series.GetSeriesOfTypes(AxisGroup.Primary, new ChartTypeChart[] { ChartTypeChart.Area }))
			{
				labels.AddRange(ChartSeriesGeometry.BuildSeriesPoints(context, this, each, plot, baseline, cross, categoryCount));
			}
			foreach (ChartSeries each in this.series.GetSeriesOfTypes(AxisGroup.Primary, new ChartTypeChart[] { ChartTypeChart.AreaStacked }))
			{
				labels.AddRange(ChartSeriesGeometry.BuildStackedAreaPoints(context, this, each, plot, baseline, categoryCount));
			}
			foreach (ChartSeries each in this.series.GetSeriesOfTypes(AxisGroup.Primary, new ChartTypeChart[] { ChartTypeChart.Area100PercentStacked }))
			{
				labels.AddRange(ChartSeriesGeometry.BuildPercentStackedAreaPoints(context, this, each, plot, baseline, categoryCount));
			}
			foreach (ChartSeries each in this.series.GetSeriesOfTypes(AxisGroup.Primary, new ChartTypeChart[] { ChartTypeChart.Line, ChartTypeChart.LineWithDataMarkers }))
			{
				labels.AddRange(StackedChartRenderer.LayoutLineSeries(context, each, plot, baseline, cross, categoryCount));
			}
			foreach (ChartSeries each in this.series.GetSeriesOfTypes(AxisGroup.Primary, new ChartTypeChart[] { ChartTypeChart.LineStacked, ChartTypeChart.LineStackedWithDataMarkers }))
			{
				labels.AddRange(StackedChartRenderer.BuildLinePoints(context, each, plot, plot.Bottom, categoryCount));
			}
			foreach (ChartSeries each in this.series.GetSeriesOfTypes(AxisGroup.Primary, new ChartTypeChart[] { ChartTypeChart.Line100PercentStacked, ChartTypeChart.Line100PercentStackedWithDataMarkers }))
			{
				labels.AddRange(StackedChartRenderer.DrawPercentStackedLineSeries(context, each, plot, plot.Bottom, categoryCount));
			}
			foreach (ChartSeries each in this.series.GetSeriesOfTypes(AxisGroup.Primary, new ChartTypeChart[] { ChartTypeChart.Scatter, ChartTypeChart.ScatterConnectedByLinesWithDataMarker, ChartTypeChart.ScatterConnectedByLinesWithoutDataMarker, ChartTypeChart.ScatterConnectedByCurvesWithDataMarker, ChartTypeChart.ScatterConnectedByCurvesWithoutDataMarker }))
			{
				each.Smooth = each.Type.ToString().Contains("Curves");
				labels.AddRange(PointLayout.CollectPointLabels(context, each, plot, baseline, cross, categoryCount));
			}
			foreach (ChartSeries each in this.series.GetSeriesOfTypes(AxisGroup.Primary, new ChartTypeChart[] { ChartTypeChart.Bubble, ChartTypeChart.Bubble3D }))
			{
				labels.AddRange(BubbleChartRenderer.DrawBubbleSeries(context, each, plot, baseline, cross, categoryCount));
			}
			// The series' error bars, whose ends the layouts above collected.
			foreach (ChartSeries each in this.series.GetList())
			{
				ChartSeriesHelper.DrawDropLines(context, each.GetYErrorBars(), each.Type, plot);
				ChartSeriesHelper.DrawDropLines(context, each.GetXErrorBars(), each.Type, plot);
			}
			StackedChartRenderer.DrawDataLabels(context, this, labels);
		}
	}
}
