using System.Collections;
using App.Rendering;
using Aspose.Cells.Render;

namespace ChartRendering.Model
{
	/// <summary>
	/// The series of a chart in plot order, with the category values they share and lookups by
	/// axis group and chart type.
	/// </summary>
	internal class SeriesCollection
	{
		private ArrayList list = new ArrayList();

		/// <summary>
		/// The category values (DataPoint) of the primary and secondary category axes.
		/// </summary>
		internal ArrayList categories = new ArrayList();

		internal ArrayList secondaryCategories = new ArrayList();

		/// <summary>
		/// The labels of each level of a multi-level category axis; null for a single level.
		/// </summary>
		internal ArrayList[] categoryLevels;

		internal IDataPointList categoryPoints;

		internal SeriesCollection()
		{
			this.categoryPoints = new DataPointList(this.categories);
		}

		internal int Count
		{
			get
			{
				return this.list.Count;
			}
		}

		internal ChartSeries this[int index]
		{
			get
			{
				return (ChartSeries)this.list[index];
			}
		}

		/// <summary>
		/// Adds a series; its Index becomes its position, which the layouts look it up by.
		/// </summary>
		internal void Add(ChartSeries series)
		{
			series.Index = this.list.Count;
			this.list.Add(series);
		}

		internal ChartSeries method_9(int index)
		{
			return (ChartSeries)this.list[index];
		}

		internal ArrayList method_0()
		{
			return this.categories;
		}

		internal ArrayList method_2()
		{
			return this.secondaryCategories;
		}

		internal ArrayList[] method_4()
		{
			return this.categoryLevels;
		}

		internal IDataPointList imethod_0()
		{
			return this.categoryPoints;
		}

		/// <summary>
		/// The number of categories: the most points any series has.
		/// </summary>
		internal int method_10()
		{
			int count = 0;
			foreach (ChartSeries series in this.list)
			{
				if (series.method_10().Count > count)
				{
					count = series.method_10().Count;
				}
			}
			return count;
		}

		internal ChartSeries method_11(AxisGroup axisGroup)
		{
			foreach (ChartSeries series in this.list)
			{
				if (series.method_21() == axisGroup)
				{
					return series;
				}
			}
			return null;
		}

		/// <summary>
		/// The number of clustered column series on the axis group, which share each category's
		/// slot.
		/// </summary>
		internal int method_12(AxisGroup axisGroup)
		{
			return this.method_14(axisGroup, ChartTypeChart.Column);
		}

		internal ChartSeries method_13(AxisGroup axisGroup, ChartTypeChart type)
		{
			IList found = this.method_19(axisGroup, new ChartTypeChart[] { type });
			return found.Count == 0 ? null : (ChartSeries)found[0];
		}

		internal int method_14(AxisGroup axisGroup, ChartTypeChart type)
		{
			return this.method_19(axisGroup, new ChartTypeChart[] { type }).Count;
		}

		internal ArrayList method_16()
		{
			return this.list;
		}

		/// <summary>
		/// The series on the axis group whose type is one of the given types, in plot order.
		/// </summary>
		internal IList method_19(AxisGroup axisGroup, ChartTypeChart[] types)
		{
			ArrayList found = new ArrayList();
			foreach (ChartSeries series in this.list)
			{
				if (series.method_21() == axisGroup && series.method_24(types))
				{
					found.Add(series);
				}
			}
			return found;
		}

		internal ChartSeries method_20(int position, AxisGroup axisGroup, ChartTypeChart[] types)
		{
			IList found = this.method_19(axisGroup, types);
			return position < 0 || position >= found.Count ? null : (ChartSeries)found[position];
		}

		/// <summary>
		/// The position of the series among those method_19 finds, or -1 when it is not one of
		/// them.
		/// </summary>
		internal int method_21(ChartSeries series, AxisGroup axisGroup, ChartTypeChart[] types)
		{
			return this.method_19(axisGroup, types).IndexOf(series);
		}

		internal int method_21(ChartSeries series, AxisGroup axisGroup, ChartTypeChart type)
		{
			return this.method_21(series, axisGroup, new ChartTypeChart[] { type });
		}
	}
}
