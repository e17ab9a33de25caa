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
		internal ArrayList arrayList_0 = new ArrayList();

		/// <summary>
		/// The corners of the 3-D shape drawn for the point.
		/// </summary>
		internal ArrayList arrayList_1 = new ArrayList();

		/// <summary>
		/// The baseline points under an area point.
		/// </summary>
		internal ArrayList arrayList_2 = new ArrayList();

		/// <summary>
		/// The diameter of the bubble drawn for the point.
		/// </summary>
		internal float float_0;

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

		internal DataPointCollection method_1()
		{
			return this.owner;
		}

		/// <summary>
		/// True when the cell behind the point is blank.
		/// </summary>
		internal bool imethod_0()
		{
			return this.isBlank;
		}

		/// <summary>
		/// Marks the point as one the scale cannot place, such as a value of 0 or less on a
		/// logarithmic axis.
		/// </summary>
		internal void imethod_1(bool value)
		{
			this.isUnplottable = value;
		}

		internal bool imethod_2()
		{
			return this.isUnplottable;
		}

		internal ChartFillFormat method_3()
		{
			return this.fill;
		}

		internal ChartLineFormat method_4()
		{
			return this.line;
		}

		internal ChartMarker method_5()
		{
			return this.marker;
		}

		internal DataLabel method_6()
		{
			return this.dataLabel;
		}

		/// <summary>
		/// Keeps the X value as read before a logarithmic axis replaced it.
		/// </summary>
		internal void method_7(double value)
		{
			this.originalX = value;
		}

		internal void method_9(double value)
		{
			this.originalY = value;
		}

		/// <summary>
		/// True when the cell holds a text or an error rather than a number.
		/// </summary>
		internal bool method_10()
		{
			return this.isNotNumeric;
		}

		/// <summary>
		/// Records the rectangle the point was drawn in.
		/// </summary>
		internal void method_12(RectangleF rectangle)
		{
			this.bounds = rectangle;
		}

		/// <summary>
		/// True when the cell holds #N/A, which a line passes over.
		/// </summary>
		internal bool vmethod_0()
		{
			return this.isNotAvailable;
		}

		/// <summary>
		/// True when the point's row or column is hidden.
		/// </summary>
		internal bool vmethod_1()
		{
			return this.isHidden;
		}

		internal string vmethod_6()
		{
			return this.numberFormat;
		}

		/// <summary>
		/// True when the number format is the source cell's.
		/// </summary>
		internal bool vmethod_7()
		{
			return this.isFormatLinked;
		}

		internal double vmethod_8()
		{
			return this.bubbleSize;
		}

		internal bool vmethod_11()
		{
			return this.hasShadow;
		}
	}
}
