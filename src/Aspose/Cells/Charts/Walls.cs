using System;
using System.Collections;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Aspose.Cells.Charts
{
	/// <summary>
	/// Implements the chart walls.
	/// </summary>
	[ComVisible(true)]
	public class Walls : Floor
	{
		private Chart parentChart;
		private float centerX;
		private float centerY;
		private float width;
		private float depth;
		private float height;
		/// <summary>
		/// Holds boxed PointF values. Points are only ever added here, never removed.
		/// </summary>
		private ArrayList cubePoints = new ArrayList();

		internal Walls(Chart chart) : base(chart)
		{
			this.parentChart = chart;
			// In this branch, types matched by IsPieDoughnutOrRadar return early and keep the base defaults.
			// Other types get a light gray foreground.
			if (chart.IsDefaultStyle())
			{
				if (ChartCollection.IsPieDoughnutOrRadar(chart.Type))
				{
					return;
				}
				this.ForegroundColor = Color.FromArgb(192, 192, 192);
			}
			else
			{
				this.Formatting = FormattingType.Automatic;
			}
		}

		/// <summary>
		/// Gets the location of the center of the X axis of the chart relative to its chart area.
		/// </summary>
		public int CenterX
		{
			get
			{
				// Converts pixels to units of 1/4000 of the chart area width, rounded half up. For
				// example, centerX 200 on an 800-pixel-wide chart area gives 200 * 4000 / 800 =
				// 1000.
				return (int)((float)((double)(this.centerX * 4000f) / (double)parentChart.ChartObject.Width) + 0.5);
			}
		}

		/// <summary>
		/// Gets the location of the center of the Y axis of the chart relative to its chart area.
		/// </summary>
		public int CenterY
		{
			get
			{
				return (int)((float)((double)(this.centerY * 4000f) / (double)parentChart.ChartObject.Height) + 0.5);
			}
		}

		/// <summary>
		/// Gets the relative width of the floor of the 3D chart.
		/// </summary>
		public int Width
		{
			get
			{
				return (int)((float)((double)(this.width * 4000f) / (double)parentChart.ChartObject.Width) + 0.5);
			}
		}

		/// <summary>
		/// Gets the relative depth of the floor of the 3D chart.
		/// </summary>
		public int Depth
		{
			get
			{
				return (int)((float)((double)(this.depth * 4000f) / (double)parentChart.ChartObject.Width) + 0.5);
			}
		}

		/// <summary>
		/// Gets the relative height of the floor of the 3D chart.
		/// </summary>
		public int Height
		{
			get
			{
				return (int)((float)((double)(this.height * 4000f) / (double)parentChart.ChartObject.Height) + 0.5);
			}
		}

		/// <summary>
		/// Gets the location of the center of the X axis of the chart relative to its chart area.
		/// </summary>
		public int CenterXPx
		{
			get
			{
				// Adding 0.5 and truncating rounds non-negative values to the nearest integer. A
				// negative value such as -0.7 becomes 0.
				return (int)(this.centerX + 0.5);
			}
		}

		/// <summary>
		/// Gets the location of the center of the Y axis of the chart relative to its chart area.
		/// </summary>
		public int CenterYPx
		{
			get
			{
				return (int)(this.centerY + 0.5);
			}
		}

		/// <summary>
		/// Gets the relative width of the floor of the 3D chart.
		/// </summary>
		public int WidthPx
		{
			get
			{
				return (int)(width + 0.5);
			}
		}

		/// <summary>
		/// Gets the relative depth of the floor of the 3D chart.
		/// </summary>
		public int DepthPx
		{
			get
			{
				return (int)(depth + 0.5);
			}
		}

		/// <summary>
		/// Gets the relative height of the floor of the 3D chart.
		/// </summary>
		public int HeightPx
		{
			get
			{
				return (int)(height + 0.5);
			}
		}

		/// <summary>
		/// Values are stored in pixels. Note that height comes before depth in this parameter
		/// order.
		/// </summary>
		internal void SetCubeGeometry(float centerX, float centerY, float width, float height, float depth)
		{
			this.centerX = centerX;
			this.centerY = centerY;
			this.width = width;
			this.height = height;
			this.depth = depth;
		}

		/// <summary>
		/// Get the count of <see cref="System.Drawing.PointF"/> stored in the walls.
		/// </summary>
		/// <returns>Returns the count of <see cref="System.Drawing.PointF"/> stored in the walls.</returns>
		public int GetCubePointCount()
		{
			return this.cubePoints.Count;
		}

		/// <summary>
		/// Get the x axis position of the specified cube point.
		/// </summary>
		/// <param name="index">The indexth cube point to be get.</param>
		/// <returns>Returns the x axis position of the specified cube point.</returns>
		public float GetCubePointXPx(int index)
		{
			// Only the upper bound is checked here. A negative index is left to the ArrayList
			// indexer, which throws ArgumentOutOfRangeException.
			if (index >= this.GetCubePointCount())
			{
				throw new CellsException(ExceptionType.Chart, "index must be less than GetCubePointCount()");
			}
			return ((PointF)this.cubePoints[index]).X;
		}

		/// <summary>
		/// Get the y axis position of the specified cube point.
		/// </summary>
		/// <param name="index">The indexth cube point to be get.</param>
		/// <returns>Returns the y axis position of the specified cube point.</returns>
		public float GetCubePointYPx(int index)
		{
			if (index >= this.GetCubePointCount())
			{
				throw new CellsException(ExceptionType.Chart, "index must be less than GetCubePointCount()");
			}
			return ((PointF)this.cubePoints[index]).Y;
		}

		internal void CopyCubePoints(ArrayList points)
		{
			for (int i = 0; i < points.Count; i++)
			{
				// Appends rather than replaces, so calling this twice doubles the count. The
				// caller's list is not kept, only the point values. A non-PointF element throws
				// InvalidCastException.
				this.cubePoints.Add(new PointF(((PointF)points[i]).X, ((PointF)points[i]).Y));
			}
		}
	}
}
