using System.Collections;
using App.Rendering;

namespace ChartRendering.Model
{
	/// <summary>
	/// An axis as the renderer lays it out: its scale (already resolved to numbers, dates as
	/// serial days), its direction and its category values.
	/// </summary>
	internal class ChartAxis
	{
		internal Chart2 Chart;

		internal double MaxValue;

		internal double MinValue;

		internal double MajorUnit;

		internal double MinorUnit;

		internal double CrossAt;

		internal bool IsLogarithmic;

		internal bool IsPlotOrderReversed;

		/// <summary>
		/// True when points sit between tick marks rather than on them.
		/// </summary>
		internal bool AxisBetweenCategories = true;

		internal AxisCategoryType CategoryType;

		internal ScaleUnit BaseUnitScale;

		internal ScaleUnit MajorUnitScale;

		internal ScaleUnit MinorUnitScale;

		/// <summary>
		/// The category values (or tick values) of the axis, in axis order.
		/// </summary>
		internal ArrayList LabelValues = new ArrayList();

		/// <summary>
		/// True when the category count is taken from the axis maximum rather than the data.
		/// </summary>
		internal bool CategoryCountFromMaxValue;

		internal bool isAutoMax = true;

		internal bool isAutoMin = true;

		internal ChartLineFormat axisLine = new ChartLineFormat();

		internal ChartLineFormat majorGridLines = new ChartLineFormat();

		internal ChartLineFormat minorGridLines = new ChartLineFormat();

		internal ChartAxis crossAxis;

		internal ChartAxisKind kind;

		/// <summary>
		/// True when the maximum was set automatically from the data.
		/// </summary>
		internal bool IsAutoMax()
		{
			return this.isAutoMax;
		}

		/// <summary>
		/// True when the minimum was set automatically from the data.
		/// </summary>
		internal bool IsAutoMin()
		{
			return this.isAutoMin;
		}

		internal ChartLineFormat GetAxisLine()
		{
			return this.axisLine;
		}

		internal ChartLineFormat GetMajorGridLines()
		{
			return this.majorGridLines;
		}

		internal ChartLineFormat GetMinorGridLines()
		{
			return this.minorGridLines;
		}

		/// <summary>
		/// The axis the other axes cross: the value axis for a category axis and back.
		/// </summary>
		internal ChartAxis GetCrossAxis()
		{
			return this.crossAxis;
		}

		/// <summary>
		/// The value where the other axis crosses, kept within the scale: CrossAt when it lies
		/// inside, else the nearer end.
		/// </summary>
		internal double GetCrossValue()
		{
			if (this.CrossAt > this.MinValue && this.CrossAt < this.MaxValue)
			{
				return this.CrossAt;
			}
			return this.CrossAt >= this.MaxValue ? this.MaxValue : this.MinValue;
		}

		/// <summary>
		/// A value on the axis scale: its base-10 logarithm on a logarithmic axis.
		/// </summary>
		internal double ToScale(double value)
		{
			return this.IsLogarithmic ? System.Math.Log10(value) : value;
		}

		/// <summary>
		/// The weight of the axis line in pixels; lines drawn along the axis are clipped by it.
		/// </summary>
		internal int GetAxisLineWidth()
		{
			return this.axisLine.LineStyle.Width;
		}

		internal ChartAxisKind GetKind()
		{
			return this.kind;
		}
	}
}
