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

		internal ChartSeries GetSeries(int index)
		{
			return (ChartSeries)this.list[index];
		}

		internal ArrayList GetCategories()
		{
			return this.categories;
		}

		internal ArrayList GetSecondaryCategories()
		{
			return this.secondaryCategories;
		}

		internal ArrayList[] GetCategoryLevels()
		{
			return this.categoryLevels;
		}

		internal IDataPointList GetCategoryPoints()
		{
			return this.categoryPoints;
		}

		/// <summary>
		/// The number of categories: the most points any series has.
		/// </summary>
		internal int GetCategoryCount()
		{
			int count = 0;
			foreach (ChartSeries series in this.list)
			{
				if (series.GetPoints().Count > count)
				{
					count = series.GetPoints().Count;
				}
			}
			return count;
		}

		internal ChartSeries GetFirstInGroup(AxisGroup axisGroup)
		{
			foreach (ChartSeries series in this.list)
			{
				if (series.GetAxisGroup() == axisGroup)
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
		internal int CountClusteredColumns(AxisGroup axisGroup)
		{
			return this.CountOfType(axisGroup, ChartTypeChart.Column);
		}

		internal ChartSeries GetFirstOfType(AxisGroup axisGroup, ChartTypeChart type)
		{
			IList found = this.GetSeriesOfTypes(axisGroup, new ChartTypeChart[] { type });
			return found.Count == 0 ? null : (ChartSeries)found[0];
		}

		internal int CountOfType(AxisGroup axisGroup, ChartTypeChart type)
		{
			return this.GetSeriesOfTypes(axisGroup, new ChartTypeChart[] { type }).Count;
		}

		internal ArrayList GetList()
		{
			return this.list;
		}

		/// <summary>
		/// The series on the axis group whose type is one of the given types, in plot order.
		/// </summary>
		internal IList GetSeriesOfTypes(AxisGroup axisGroup, ChartTypeChart[] types)
		{
			ArrayList found = new ArrayList();
			foreach (ChartSeries series in this.list)
			{
				if (series.GetAxisGroup() == axisGroup && series.IsOneOfTypes(types))
				{
					found.Add(series);
				}
			}
			return found;
		}

		internal ChartSeries GetAtPosition(int position, AxisGroup axisGroup, ChartTypeChart[] types)
		{
			IList found = this.GetSeriesOfTypes(axisGroup, types);
			return position < 0 || position >= found.Count ? null : (ChartSeries)found[position];
		}

		/// <summary>
		/// The position of the series among those GetSeriesOfTypes finds, or -1 when it is not one of
		/// them.
		/// </summary>
		internal int IndexAmongTypes(ChartSeries series, AxisGroup axisGroup, ChartTypeChart[] types)
		{
			return this.GetSeriesOfTypes(axisGroup, types).IndexOf(series);
		}

		internal int IndexAmongTypes(ChartSeries series, AxisGroup axisGroup, ChartTypeChart type)
		{
			return this.IndexAmongTypes(series, axisGroup, new ChartTypeChart[] { type });
		}
	}
}
