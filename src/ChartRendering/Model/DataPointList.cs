using System.Collections;

namespace ChartRendering.Model
{
	/// <summary>
	/// Category values (DataPoint) in category order, read through IDataPointList.
	/// </summary>
	internal class DataPointList : IDataPointList
	{
		private ArrayList points;

		internal DataPointList(ArrayList points)
		{
			this.points = points;
		}

		public int Count
		{
			get
			{
				return this.points.Count;
			}
		}

		public IDataPoint this[int index]
		{
			get
			{
				return (IDataPoint)this.points[index];
			}
		}
	}
}
