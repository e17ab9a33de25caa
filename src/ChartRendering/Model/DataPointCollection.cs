using System.Collections;

namespace ChartRendering.Model
{
	/// <summary>
	/// The points of one series by category index; a category without a value holds null.
	/// </summary>
	internal class DataPointCollection
	{
		private ArrayList list = new ArrayList();

		private ChartSeries series;

		internal DataPointCollection(ChartSeries series)
		{
			this.series = series;
		}

		internal int Count
		{
			get
			{
				return this.list.Count;
			}
		}

		internal DataPoint2 this[int index]
		{
			get
			{
				return (DataPoint2)this.list[index];
			}
		}

		internal void Add(DataPoint2 point)
		{
			this.list.Add(point);
		}

		/// <summary>
		/// The point at the index, or null past the end, so series of different lengths can be
		/// walked by one category count.
		/// </summary>
		internal DataPoint2 GetPoint(int index)
		{
			if (index < 0 || index >= this.list.Count)
			{
				return null;
			}
			return (DataPoint2)this.list[index];
		}

		internal void RemoveAt(int index)
		{
			this.list.RemoveAt(index);
		}

		internal ChartSeries GetSeries()
		{
			return this.series;
		}
	}
}
