using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using App.Rendering;
using App.DrawingSurfaces;
using Aspose.Cells.Drawing;
using Aspose.Cells.Render;
using Aspose.Cells.Rendering;
using ChartRendering.Model;

namespace Aspose.Cells.Charts
{
	/// <summary>
	/// A chart on a worksheet: its type, its series taken from cells, its plot area and axes.
	/// </summary>
	[ComVisible(true)]
	public class Chart
	{
		private Worksheet worksheet;

		private ChartType type;

		private int upperLeftRow;

		private int upperLeftColumn;

		private int lowerRightRow;

		private int lowerRightColumn;

		private SeriesCollection nSeries;

		private PlotArea plotArea;

		private Walls walls;

		private Axis categoryAxis = new Axis();

		private Axis valueAxis = new Axis();

		/// <summary>
		/// Layout flags; the values 8 and 16 mark a plot area placed by hand.
		/// </summary>
		private byte flags;

		/// <summary>
		/// True for a chart made here, which takes the default formatting of a new chart.
		/// </summary>
		private bool isDefaultStyle;

		private bool showDataTable;

		internal Chart(Worksheet worksheet, ChartType type, int upperLeftRow, int upperLeftColumn, int lowerRightRow, int lowerRightColumn)
		{
			this.worksheet = worksheet;
			this.type = type;
			this.upperLeftRow = upperLeftRow;
			this.upperLeftColumn = upperLeftColumn;
			this.lowerRightRow = lowerRightRow;
			this.lowerRightColumn = lowerRightColumn;
			this.isDefaultStyle = true;
			this.nSeries = new SeriesCollection(this);
			this.plotArea = new PlotArea(this);
			this.plotArea.ApplyDefaultStyle();
			this.walls = new Walls(this);
		}

		public ChartType Type
		{
			get
			{
				return this.type;
			}
			set
			{
				this.type = value;
			}
		}

		public Worksheet Worksheet
		{
			get
			{
				return this.worksheet;
			}
		}

		public SeriesCollection NSeries
		{
			get
			{
				return this.nSeries;
			}
		}

		public PlotArea PlotArea
		{
			get
			{
				return this.plotArea;
			}
		}

		/// <summary>
		/// The walls of a 3-D chart; the corners of its plot box are known once it was drawn.
		/// </summary>
		public Walls Walls
		{
			get
			{
				return this.walls;
			}
		}

		public Axis CategoryAxis
		{
			get
			{
				return this.categoryAxis;
			}
		}

		public Axis ValueAxis
		{
			get
			{
				return this.valueAxis;
			}
		}

		/// <summary>
		/// Whether the table of the series' values is drawn under the plot area.
		/// </summary>
		public bool ShowDataTable
		{
			get
			{
				return this.showDataTable;
			}
			set
			{
				this.showDataTable = value;
			}
		}

		/// <summary>
		/// The chart's place on its sheet in pixels, from the cells it was added over.
		/// </summary>
		internal Rectangle ChartObject
		{
			get
			{
				Cells cells = this.worksheet.Cells;
				App.Layout.IColumnWidthProvider columns = new App.Layout.CachedColumnWidthProvider(cells, this.lowerRightColumn);
				int x = (this.upperLeftColumn > 0) ? columns.GetColumnWidthPixel(0, this.upperLeftColumn - 1) : 0;
				App.Layout.IRowHeightProvider rows = new App.Layout.RowHeightProvider(cells, cells.Rows);
				int y = (this.upperLeftRow > 0) ? rows.GetRowHeightPixel(0, this.upperLeftRow - 1) : 0;
				int width = columns.GetColumnWidthPixel(this.upperLeftColumn, this.lowerRightColumn - 1);
				int height = (this.lowerRightRow > this.upperLeftRow) ? rows.GetRowHeightPixel(this.upperLeftRow, this.lowerRightRow - 1) : 0;
				return new Rectangle(x, y, width, height);
			}
		}

		internal byte GetFlags()
		{
			return this.flags;
		}

		internal void SetFlags(byte value)
		{
			this.flags = value;
		}

		internal bool IsDefaultStyle()
		{
			return this.isDefaultStyle;
		}

		/// <summary>
		/// Writes the chart as an image in the options' format to the stream.
		/// </summary>
		public void ToImage(Stream stream, ImageOrPrintOptions options)
		{
			Chart2 chart = this.BuildRenderChart();
			ImageRenderFactory.CreateRenderer(ImageRenderFactory.RasterMode, chart.Width, chart.Height, options.ImageFormat, options, stream, chart).DrawToStream();
			this.CopyWallGeometry(chart);
		}

		/// <summary>
		/// Draws the chart on a new bitmap of its size.
		/// </summary>
		public Bitmap ToImage(ImageOrPrintOptions options)
		{
			Chart2 chart = this.BuildRenderChart();
			Bitmap bitmap = ImageRenderFactory.CreateRenderer(ImageRenderFactory.RasterMode, chart.Width, chart.Height, ImageFormat.Bmp, options, null, chart).DrawToBitmap();
			this.CopyWallGeometry(chart);
			return bitmap;
		}

		/// <summary>
		/// The renderer's model of the chart: its size, the workbook's formatting options, the
		/// plot area, the axis scales and each series' points read from its cells.
		/// </summary>
		internal Chart2 BuildRenderChart()
		{
			Workbook workbook = this.worksheet.Workbook;
			Rectangle bounds = this.ChartObject;
			Chart2 chart = new Chart2();
			chart.Type = ChartEnumMapper.ToRenderChartType(this.type);
			chart.Width = bounds.Width;
			chart.Height = bounds.Height;
			chart.options = workbook.Settings.GetCulture();
			chart.date1904 = workbook.Settings.Date1904;
			chart.chartArea.fill.Formatting = FormattingMode.Custom;
			chart.chartArea.fill.ForegroundColor = Color.White;
			chart.chartArea.line.Formatting = FormattingMode.Custom;
			chart.chartArea.line.Color = Color.Black;
			chart.chartArea.line.LineStyle.Width = 1;
			chart.IsDataTableShown = this.showDataTable;
			chart.ChartDataTable.line.Formatting = FormattingMode.Custom;
			chart.ChartDataTable.line.Color = Color.Black;
			chart.ChartDataTable.line.LineStyle.Width = 1;
			if (!this.plotArea.IsAutomaticSize)
			{
				chart.plotArea.layoutBounds = new Rectangle(this.plotArea.X * bounds.Width / 4000, this.plotArea.Y * bounds.Height / 4000, this.plotArea.Width * bounds.Width / 4000, this.plotArea.Height * bounds.Height / 4000);
			}
			Chart.CopyAreaAndBorder(this.plotArea.Area, this.plotArea.Border, chart.plotArea);
			Chart.CopyArea(this.walls, chart.plotBox.fill);
			chart.categoryAxis = new ChartAxis();
			chart.categoryAxis.Chart = chart;
			chart.valueAxis = new ChartAxis();
			chart.valueAxis.Chart = chart;
			chart.categoryAxis.crossAxis = chart.valueAxis;
			chart.valueAxis.crossAxis = chart.categoryAxis;
			if (this.type.ToString().IndexOf("3D") >= 0)
			{
				// 3-D charts have a third axis, along which the series stand in depth.
				chart.seriesAxis = new ChartAxis();
				chart.seriesAxis.Chart = chart;
			}
			// Pies and doughnuts vary their colours by point.
			bool isVaried = ChartCollection.IsPieDoughnutOrRadar(this.type) && !this.type.ToString().StartsWith("Radar");
			bool isLine = this.type.ToString().StartsWith("Line") || this.type == ChartType.Radar || this.type == ChartType.RadarWithDataMarkers;
			double low = 0.0;
			double high = 0.0;
			double xLow = 0.0;
			double xHigh = 0.0;
			Cells cells = this.worksheet.Cells;
			for (int i = 0; i < this.nSeries.Count; i++)
			{
				Series each = this.nSeries[i];
				ChartSeries series = new ChartSeries();
				series.Chart = chart;
				series.Type = chart.Type;
				series.Name = each.Name == null ? "Series" + (i + 1) : each.Name;
				series.IsColorVaried = isVaried;
				// Cylinders, cones and pyramids take the shape their type names.
				string name = this.type.ToString();
				if (name.StartsWith("Cyl") || name.StartsWith("Con") || name.StartsWith("Pyr"))
				{
					series.BarShape = ChartEnumMapper.ToBar3DShapeKind(name.StartsWith("Cyl") ? Bar3DShapeType.Cylinder : (name.StartsWith("Con") ? Bar3DShapeType.ConeToPoint : Bar3DShapeType.PyramidToPoint));
				}
				// A series' own colours (areas and lines draw with them) are its palette colour.
				Color seriesColor = chart.GetPalette(0).GetColor(i);
				series.fill.Formatting = FormattingMode.Custom;
				series.fill.ForegroundColor = seriesColor;
				series.line.Formatting = FormattingMode.Custom;
				series.line.Color = isLine ? seriesColor : Color.Black;
				series.line.LineStyle.Width = isLine ? 2 : 1;
				int firstRow;
				int firstColumn;
				int lastRow;
				int lastColumn;
				Chart.ParseRange(each.Values, out firstRow, out firstColumn, out lastRow, out lastColumn);
				int index = 0;
				for (int row = firstRow; row <= lastRow; row++)
				{
					for (int column = firstColumn; column <= lastColumn; column++)
					{
						DataPoint2 point = new DataPoint2(series.Points, index);
						// Without X values the points stand at 1 to n; without sizes no bubble shows.
						point.XValue = Chart.ReadRangeValue(cells, each.XValues, index, chart.date1904, index + 1);
						point.bubbleSize = Chart.ReadRangeValue(cells, each.BubbleSizes, index, chart.date1904, 0.0);
						xLow = Math.Min(xLow, point.XValue);
						xHigh = Math.Max(xHigh, point.XValue);
						// Automatic colours come from the palette: one per series, or one per
						// point where colours vary by point (pies).
						Color color = chart.GetPalette(0).GetColor(isVaried ? index : i);
						point.fill.Formatting = FormattingMode.Custom;
						point.fill.ForegroundColor = color;
						point.line.Formatting = FormattingMode.Custom;
						point.line.Color = isLine ? color : Color.Black;
						point.line.LineStyle.Width = isLine ? 2 : 1;
						// Reading leaves the sheet as it is: a cell never written is blank.
						Cell cell = cells.CheckCell(row, column);
						switch (cell == null ? CellValueType.IsNull : cell.Type)
						{
							case CellValueType.IsNumeric:
								point.YValue = Convert.ToDouble(cell.Value);
								low = Math.Min(low, point.YValue);
								high = Math.Max(high, point.YValue);
								break;
							case CellValueType.IsDateTime:
								point.YValue = CellsHelper.GetDoubleFromDateTime((DateTime)cell.Value, chart.date1904);
								low = Math.Min(low, point.YValue);
								high = Math.Max(high, point.YValue);
								break;
							case CellValueType.IsNull:
								point.isBlank = true;
								break;
							default:
								point.isNotNumeric = true;
								break;
						}
						series.Points.Add(point);
						index++;
					}
				}
				chart.GetSeries().Add(series);
				chart.ChartDataTable.LegendEntries.Add(new LegendEntry(series));
			}
			chart.WidenToStackTotals(ref low, ref high);
			double step = this.valueAxis.AutoScale(low, high);
			chart.valueAxis.MinValue = this.valueAxis.MinValue;
			chart.valueAxis.MaxValue = this.valueAxis.MaxValue;
			if (this.type.ToString().StartsWith("Scatter") || this.type.ToString().StartsWith("Bubble"))
			{
				// Scatter points and bubbles stand at their X values. The bubbles widen the
				// bounds left automatic by whole steps (BubbleChartRenderer.AutoScaleAxes).
				chart.categoryAxis.MajorUnit = this.categoryAxis.AutoScale(xLow, xHigh);
				chart.categoryAxis.MinValue = this.categoryAxis.MinValue;
				chart.categoryAxis.MaxValue = this.categoryAxis.MaxValue;
				chart.valueAxis.MajorUnit = step;
				chart.categoryAxis.isAutoMin = this.categoryAxis.IsAutomaticMinValue;
				chart.categoryAxis.isAutoMax = this.categoryAxis.IsAutomaticMaxValue;
				chart.valueAxis.isAutoMin = this.valueAxis.IsAutomaticMinValue;
				chart.valueAxis.isAutoMax = this.valueAxis.IsAutomaticMaxValue;
			}
			return chart;
		}

		/// <summary>
		/// Keeps what the drawing found out: the corners and size of a 3-D chart's plot box.
		/// </summary>
		internal void CopyWallGeometry(Chart2 chart)
		{
			ChartWalls box = chart.GetPlotBox();
			if (box.Corners.Count > 0)
			{
				this.walls.SetCubeGeometry(box.GetCenterX(), box.Y - box.Height / 2f, box.Width, box.Height, box.Depth);
				this.walls.CopyCubePoints(box.Corners);
			}
		}

		/// <summary>
		/// The number in the index-th cell (row by row) of a range such as "B1:B4", or the given
		/// value where there is no range or the cell holds no number.
		/// </summary>
		private static double ReadRangeValue(Cells cells, string range, int index, bool date1904, double otherwise)
		{
			if (range == null)
			{
				return otherwise;
			}
			int firstRow;
			int firstColumn;
			int lastRow;
			int lastColumn;
			Chart.ParseRange(range, out firstRow, out firstColumn, out lastRow, out lastColumn);
			int width = lastColumn - firstColumn + 1;
			Cell cell = (firstRow + index / width <= lastRow) ? cells.CheckCell(firstRow + index / width, firstColumn + index % width) : null;
			switch (cell == null ? CellValueType.IsNull : cell.Type)
			{
				case CellValueType.IsNumeric:
					return Convert.ToDouble(cell.Value);
				case CellValueType.IsDateTime:
					return CellsHelper.GetDoubleFromDateTime((DateTime)cell.Value, date1904);
				default:
					return otherwise;
			}
		}

		/// <summary>
		/// The first and last row and column of a range such as "B1:B4" (or one cell, "B1").
		/// </summary>
		internal static void ParseRange(string range, out int firstRow, out int firstColumn, out int lastRow, out int lastColumn)
		{
			int colon = range.IndexOf(':');
			CellsHelper.CellNameToIndex(colon < 0 ? range : range.Substring(0, colon), out firstRow, out firstColumn);
			lastRow = firstRow;
			lastColumn = firstColumn;
			if (colon >= 0)
			{
				CellsHelper.CellNameToIndex(range.Substring(colon + 1), out lastRow, out lastColumn);
			}
		}

		/// <summary>
		/// Copies a frame's area and border to the renderer's frame format.
		/// </summary>
		private static void CopyAreaAndBorder(Area area, Line border, ChartBarFormat format)
		{
			Chart.CopyArea(area, format.fill);
			if (border.IsVisible)
			{
				format.line.Formatting = FormattingMode.Custom;
				format.line.Color = border.Color;
				format.line.LineStyle.Width = ChartEnumMapper.ToLineWeight(border.Weight);
			}
			else
			{
				format.line.Formatting = FormattingMode.None;
			}
		}
	
		/// <summary>
		/// Copies an area's fill to the renderer's fill format.
		/// </summary>
		private static void CopyArea(Area area, ChartFillFormat fill)
		{
			fill.Formatting = ChartEnumMapper.ToLineFormatKind(area.Formatting);
			if (fill.Formatting == FormattingMode.Custom)
			{
				fill.ForegroundColor = area.ForegroundColor;
			}
		}
	}
}
