using System.Drawing;

namespace ChartRendering.Model
{
	/// <summary>
	/// The frame of a chart element (chart area, plot area, a label or title, up and down bars):
	/// its fill, border, font, and the rectangle it is laid out in.
	/// </summary>
	internal class ChartBarFormat
	{
		private object owner;

		internal ChartFillFormat fill = new ChartFillFormat();

		internal ChartLineFormat line = new ChartLineFormat();

		internal Font Font = new Font("Arial", 10f);

		internal Color FontColor = Color.Black;

		/// <summary>
		/// Where the element is drawn, set from layoutBounds by ApplyOffset.
		/// </summary>
		internal Rectangle drawBounds;

		/// <summary>
		/// Where the layout put the element.
		/// </summary>
		internal Rectangle layoutBounds;

		/// <summary>
		/// A manual offset of the element in 1/4000 of the chart area's width and height.
		/// </summary>
		internal int offsetX;

		internal int offsetY;

		private int areaWidth;

		private int areaHeight;

		internal bool isAutoSize = true;

		internal bool isAutoPosition = true;

		/// <summary>
		/// True when the plot area is not shown, so nothing that belongs to it is drawn.
		/// </summary>
		internal bool isHidden;

		internal ChartBarFormat(object owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// The element the frame belongs to (an axis for an axis title).
		/// </summary>
		internal object GetOwner()
		{
			return this.owner;
		}

		internal ChartFillFormat GetFill()
		{
			return this.fill;
		}

		internal ChartLineFormat GetLine()
		{
			return this.line;
		}

		/// <summary>
		/// Fixes the drawing bounds: the laid-out rectangle moved by the manual offset.
		/// </summary>
		internal void ApplyOffset()
		{
			this.drawBounds = this.layoutBounds;
			this.drawBounds.X += this.offsetX * this.areaWidth / 4000;
			this.drawBounds.Y += this.offsetY * this.areaHeight / 4000;
		}

		internal void SetAreaWidth(int width)
		{
			this.areaWidth = width;
		}

		internal void SetAreaHeight(int height)
		{
			this.areaHeight = height;
		}

		internal bool IsHidden()
		{
			return this.isHidden;
		}

		internal bool IsAutoSize()
		{
			return this.isAutoSize;
		}

		internal bool IsAutoPosition()
		{
			return this.isAutoPosition;
		}

		internal int Height
		{
			get
			{
				return this.layoutBounds.Height;
			}
		}
	}
}
