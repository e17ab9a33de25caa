/*
 * Models a chart's plot area as a chart frame that tracks two rectangles: the outer bounds,
 * handled through the base class, and an inner rectangle kept in the Inner* fields. Each public
 * coordinate setter turns off automatic layout for its dimension and sets IsInnerMode to match the
 * rectangle it wrote, so the setter called last picks the mode. SetPositionAuto restores base
 * automatic layout and clears two chart flag bits.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Xml;
using Aspose.Cells;
using Aspose.Cells.Drawing;

namespace Aspose.Cells.Charts
{
	[ComVisible(true)]
	public class PlotArea : ChartFrame
	{
		internal int InnerLeftPos;
		internal int InnerTopPos;
		internal int InnerWidthSize;
		internal int InnerHeightSize;
		internal byte[] RawBytes;
		private bool isFixedPosition;
		private string caption;

		internal void ApplyDefaultStyle()
		{
			// Pie, doughnut and radar charts get no border and no fill. Other chart types get a
			// gray single-line border and a lighter gray fill.
			if (ChartCollection.IsPieDoughnutOrRadar(Chart.Type))
			{
				Border.IsVisible = false;
				base.Area.Formatting = FormattingType.None;
				return;
			}
			Border.ShowWithColor(System.Drawing.Color.FromArgb(128, 128, 128));
			Border.Weight = WeightType.SingleLine;
			base.Area.ForegroundColor = System.Drawing.Color.FromArgb(192, 192, 192);
		}

		internal PlotArea(Chart chart_1) : base(chart_1)
		{
			SetKind(ChartFrameKind.PlotArea);
		}

		public override int X
		{
			get
			{
				return GetX();
			}
			set
			{
				SetX(value);
				SetAutomatic(false);
				m_IsAutoXPos = false;
				// Clears IsInnerMode but leaves the Inner* fields holding their old values.
				IsInnerMode = false;
			}
		}

		public override int Y
		{
			get
			{
				return GetY();
			}
			set
			{
				SetY(value);
				SetAutomatic(false);
				m_IsAutoYPos = false;
				IsInnerMode = false;
			}
		}

		public override int Height
		{
			get
			{
				return GetHeight();
			}
			set
			{
				SetHeight(value);
				SetAutomatic(false);
				m_isAutoSize = false;
				IsInnerMode = false;
			}
		}

		public override int Width
		{
			get
			{
				return GetWidth();
			}
			set
			{
				SetWidth(value);
				SetAutomatic(false);
				m_isAutoSize = false;
				IsInnerMode = false;
			}
		}

		public int InnerX
		{
			get
			{
				return InnerLeftPos;
			}
			set
			{
				// The value is stored without range checks. The inner setters mirror the outer
				// ones except that they set IsInnerMode to true.
				InnerLeftPos = value;
				SetAutomatic(false);
				m_IsAutoXPos = false;
				IsInnerMode = true;
			}
		}

		public int InnerY
		{
			get
			{
				return InnerTopPos;
			}
			set
			{
				InnerTopPos = value;
				SetAutomatic(false);
				m_IsAutoYPos = false;
				IsInnerMode = true;
			}
		}

		public int InnerHeight
		{
			get
			{
				return InnerHeightSize;
			}
			set
			{
				InnerHeightSize = value;
				SetAutomatic(false);
				m_isAutoSize = false;
				IsInnerMode = true;
			}
		}

		public int InnerWidth
		{
			get
			{
				return InnerWidthSize;
			}
			set
			{
				InnerWidthSize = value;
				SetAutomatic(false);
				m_isAutoSize = false;
				IsInnerMode = true;
			}
		}

		public override void SetPositionAuto()
		{
			base.SetPositionAuto();
			// -25 is ...11100111 in two's complement, so the mask clears bits 3 and 4 and keeps
			// the rest. For example, flags 0x1F become 0x07.
			Chart.SetFlags((byte)(Chart.GetFlags() & -25));
		}

		/// <summary>
		/// Writes all four inner fields without touching the automatic flags or IsInnerMode, unlike
		/// the public Inner* setters.
		/// </summary>
		internal void SetInnerBounds(int innerX, int innerY, int innerWidth, int innerHeight)
		{
			InnerLeftPos = innerX;
			InnerTopPos = innerY;
			InnerWidthSize = innerWidth;
			InnerHeightSize = innerHeight;
		}

		internal bool GetIsFixedPosition()
		{
			return isFixedPosition;
		}

		internal void SetIsFixedPosition(bool value)
		{
			isFixedPosition = value;
		}

		internal string GetCaption()
		{
			return caption;
		}

		internal void SetCaption(string value)
		{
			caption = value;
		}

		/// <summary>
		/// Base frame state is copied first, then the inner rectangle. isFixedPosition, caption and
		/// RawBytes are not copied.
		/// </summary>
		internal void Copy(PlotArea source)
		{
			base.Copy(source);
			InnerLeftPos = source.InnerX;
			InnerTopPos = source.InnerY;
			InnerWidthSize = source.InnerWidth;
			InnerHeightSize = source.InnerHeight;
		}
	}
}
