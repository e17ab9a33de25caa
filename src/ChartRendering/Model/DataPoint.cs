namespace ChartRendering.Model
{
	/// <summary>
	/// One category value of a chart; on a multi-level category axis it spans the categories of
	/// the level below it and holds those as its children.
	/// </summary>
	internal class DataPoint : IDataPoint
	{
		private object value;

		private string numberFormat;

		private bool isFormatLinked;

		/// <summary>
		/// The values of the level below that this one spans; null on the lowest level.
		/// </summary>
		internal IDataPointList children;

		internal DataPoint(object value, string numberFormat, bool isFormatLinked)
		{
			this.value = value;
			this.numberFormat = numberFormat;
			this.isFormatLinked = isFormatLinked;
		}

		public object GetValue()
		{
			return this.value;
		}

		public bool IsFormatLinked()
		{
			return this.isFormatLinked;
		}

		public string GetNumberFormat()
		{
			return this.numberFormat;
		}

		internal IDataPointList GetChildren()
		{
			return this.children;
		}
	}
}
