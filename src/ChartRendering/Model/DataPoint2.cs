using System.Collections;
using System.Drawing;

namespace ChartRendering.Model
{
	/// <summary>
	/// One point of a series as the renderer draws it: its values, its formats, what kind of
	/// value the cell held, and the geometry the layout leaves on it.
	/// </summary>
	internal class DataPoint2
	{
		private DataPointCollection owner;

		internal int Index;

		internal double XValue;

		internal double YValue;

		/// <summary>
		/// The outline of what was drawn for the point (bar corners, area edge points).
		/// </summary>
		internal ArrayList OutlinePoints = new ArrayList();

		/// <summary>
		/// The corners of the 3-D shape drawn for the point.
		/// </summary>
		internal ArrayList arrayList_1 = new ArrayList();

		/// <summary>
		/// The baseline points under an area point.
		/// </summary>
		internal ArrayList BaselinePoints = new ArrayList();

		/// <summary>
		/// The diameter of the bubble drawn for the point.
		/// </summary>
		internal float BubbleDiameter;

		internal bool isBlank;

		internal bool isNotNumeric;

		internal bool isNotAvailable;

		internal bool isHidden;

		internal bool hasShadow;

		internal string numberFormat = "";

		internal bool isFormatLinked = true;

		internal double bubbleSize;

		internal double originalX;

		internal double originalY;

		internal RectangleF bounds;

		private bool isUnplottable;

		internal ChartFillFormat fill = new ChartFillFormat();

		internal ChartLineFormat line = new ChartLineFormat();

		internal ChartMarker marker = new ChartMarker();

		/// <summary>
		/// The point's label; it shows nothing until one of its parts is switched on.
		/// </summary>
		internal DataLabel dataLabel;

		internal DataPoint2(DataPointCollection owner, int index)
		{
			this.owner = owner;
			this.Index = index;
			this.dataLabel = new DataLabel(this);
		}

		internal Chart2 Chart
		{
			get
			{
				return this.owner.GetSeries().Chart;
			}
		}

		internal DataPointCollection GetCollection()
		{
			return this.owner;
		}

		/// <summary>
		/// True when the cell behind the point is blank.
		/// </summary>
		internal bool IsBlank()
		{
			return this.isBlank;
		}

		/// <summary>
		/// Marks the point as one the scale cannot place, such as a value of 0 or less on a
		/// logarithmic axis.
		/// </summary>
		internal void SetUnplottable(bool value)
		{
			this.isUnplottable = value;
		}

		internal bool IsUnplottable()
		{
			return this.isUnplottable;
		}

		internal ChartFillFormat GetFill()
		{
			return this.fill;
		}

		internal ChartLineFormat GetLine()
		{
			return this.line;
		}

		internal ChartMarker GetMarker()
		{
			return this.marker;
		}

		internal DataLabel GetDataLabel()
		{
			return this.dataLabel;
		}

		/// <summary>
		/// Keeps the X value as read before a logarithmic axis replaced it.
		/// </summary>
		internal void SetOriginalX(double value)
		{
			this.originalX = value;
		}

		internal void SetOriginalY(double value)
		{
			this.originalY = value;
		}

		/// <summary>
		/// True when the cell holds a text or an error rather than a number.
		/// </summary>
		internal bool IsNotNumeric()
		{
			return this.isNotNumeric;
		}

		/// <summary>
		/// Records the rectangle the point was drawn in.
		/// </summary>
		internal void SetBounds(RectangleF rectangle)
		{
			this.bounds = rectangle;
		}

		/// <summary>
		/// True when the cell holds #N/A, which a line passes over.
		/// </summary>
		internal bool IsNotAvailable()
		{
			return this.isNotAvailable;
		}

		/// <summary>
		/// True when the point's row or column is hidden.
		/// </summary>
		internal bool IsHidden()
		{
			return this.isHidden;
		}

		internal string GetNumberFormat()
		{
			return this.numberFormat;
		}

		/// <summary>
		/// True when the number format is the source cell's.
		/// </summary>
		internal bool IsFormatLinked()
		{
			return this.isFormatLinked;
		}

		internal double GetBubbleSize()
		{
			return this.bubbleSize;
		}

		internal bool HasShadow()
		{
			return this.hasShadow;
		}
	}
}
