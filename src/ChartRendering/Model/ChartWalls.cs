using System.Collections;

namespace ChartRendering.Model
{
	/// <summary>
	/// The box a 3-D chart is drawn in, and the walls and floor on its sides: X and Y place the
	/// front bottom-left corner (Y is the bottom edge), Width, Height and Depth size it.
	/// </summary>
	internal class ChartWalls
	{
		private Chart2 chart;

		internal float X;

		internal float Y;

		internal float Width;

		internal float Height;

		internal float Depth;

		/// <summary>
		/// The corners of the box as drawn, for the public walls to report.
		/// </summary>
		internal ArrayList Corners = new ArrayList();

		internal ChartLineFormat line = new ChartLineFormat();

		internal ChartFillFormat fill = new ChartFillFormat();

		internal ChartWalls(Chart2 chart)
		{
			this.chart = chart;
		}

		internal ChartLineFormat GetLine()
		{
			return this.line;
		}

		internal ChartFillFormat GetFill()
		{
			return this.fill;
		}

		internal void SetDepth(float depth)
		{
			this.Depth = depth;
		}

		/// <summary>
		/// The horizontal centre of the box.
		/// </summary>
		internal float GetCenterX()
		{
			return this.X + this.Width / 2f;
		}

		/// <summary>
		/// The thickness of one bar: the front side (the height for bar charts, the width for
		/// columns) split into slots, each holding the series bars and a gap of GapWidth percent
		/// of a bar. A 300 wide box, 3 slots, 2 series and a 150% gap give 100 / 3.5 = 28.6.
		/// </summary>
		internal float GetBarThickness(bool isBar, int slotCount, int seriesCount)
		{
			float front = isBar ? this.Height : this.Width;
			float slot = front / (float)System.Math.Max(slotCount, 1);
			return slot / ((float)seriesCount + (float)this.chart.GapWidth / 100f);
		}

		/// <summary>
		/// The depth of one bar: the box depth less a gap of GapDepth percent of a bar.
		/// </summary>
		internal float GetBarDepth()
		{
			return this.Depth / (1f + (float)this.chart.GapDepth / 100f);
		}
	}
}
