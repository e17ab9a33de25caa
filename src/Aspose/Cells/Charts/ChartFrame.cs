using System.Runtime.InteropServices;
using Aspose.Cells.Drawing;

namespace Aspose.Cells.Charts
{
	/// <summary>
	/// A framed element of a chart: its border, its area and its place in the chart, in units of
	/// 1/4000 of the chart's width and height.
	/// </summary>
	[ComVisible(true)]
	public class ChartFrame
	{
		private Chart chart;

		private ChartFrameKind kind;

		private Line border = new Line();

		private Area area = new Area();

		private int x;

		private int y;

		private int width;

		private int height;

		private bool isAutomatic = true;

		internal bool m_IsAutoXPos = true;

		internal bool m_IsAutoYPos = true;

		internal bool m_isAutoSize = true;

		/// <summary>
		/// True when the inner bounds (the plot without its tick labels) were set last.
		/// </summary>
		internal bool IsInnerMode;

		internal ChartFrame(Chart chart)
		{
			this.chart = chart;
		}

		internal Chart Chart
		{
			get
			{
				return this.chart;
			}
		}

		public Line Border
		{
			get
			{
				return this.border;
			}
		}

		public Area Area
		{
			get
			{
				return this.area;
			}
		}

		/// <summary>
		/// True while the chart lays the frame out itself.
		/// </summary>
		public bool IsAutomaticSize
		{
			get
			{
				return this.isAutomatic;
			}
		}

		public virtual int X
		{
			get
			{
				return this.GetX();
			}
			set
			{
				this.SetX(value);
				this.SetAutomatic(false);
				this.m_IsAutoXPos = false;
			}
		}

		public virtual int Y
		{
			get
			{
				return this.GetY();
			}
			set
			{
				this.SetY(value);
				this.SetAutomatic(false);
				this.m_IsAutoYPos = false;
			}
		}

		public virtual int Height
		{
			get
			{
				return this.GetHeight();
			}
			set
			{
				this.SetHeight(value);
				this.SetAutomatic(false);
				this.m_isAutoSize = false;
			}
		}

		public virtual int Width
		{
			get
			{
				return this.GetWidth();
			}
			set
			{
				this.SetWidth(value);
				this.SetAutomatic(false);
				this.m_isAutoSize = false;
			}
		}

		/// <summary>
		/// Lets the chart place and size the frame again.
		/// </summary>
		public virtual void SetPositionAuto()
		{
			this.SetAutomatic(true);
			this.m_IsAutoXPos = true;
			this.m_IsAutoYPos = true;
			this.m_isAutoSize = true;
		}

		internal void SetKind(ChartFrameKind kind)
		{
			this.kind = kind;
		}

		internal void SetX(int value)
		{
			this.x = value;
		}

		internal int GetX()
		{
			return this.x;
		}

		internal void SetY(int value)
		{
			this.y = value;
		}

		internal int GetY()
		{
			return this.y;
		}

		internal int GetHeight()
		{
			return this.height;
		}

		internal void SetHeight(int value)
		{
			this.height = value;
		}

		internal void SetWidth(int value)
		{
			this.width = value;
		}

		internal int GetWidth()
		{
			return this.width;
		}

		internal void SetAutomatic(bool isAutomatic)
		{
			this.isAutomatic = isAutomatic;
		}

		internal void Copy(ChartFrame source)
		{
			this.x = source.x;
			this.y = source.y;
			this.width = source.width;
			this.height = source.height;
			this.isAutomatic = source.isAutomatic;
			this.m_IsAutoXPos = source.m_IsAutoXPos;
			this.m_IsAutoYPos = source.m_IsAutoYPos;
			this.m_isAutoSize = source.m_isAutoSize;
			this.IsInnerMode = source.IsInnerMode;
		}
	}
}
