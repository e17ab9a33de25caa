using System.Runtime.InteropServices;

namespace Aspose.Cells.Charts
{
	/// <summary>
	/// One data series of a chart: the cells its values come from.
	/// </summary>
	[ComVisible(true)]
	public class Series
	{
		private SeriesCollection collection;

		private string values;

		private string name;

		private string xValues;

		private string bubbleSizes;

		internal Series(SeriesCollection collection, string values)
		{
			this.collection = collection;
			this.values = values;
		}

		/// <summary>
		/// The range of the series' values, such as "A1:A3".
		/// </summary>
		public string Values
		{
			get
			{
				return this.values;
			}
			set
			{
				this.values = value;
			}
		}

		/// <summary>
		/// The range of the X values of a scatter or bubble series, such as "B1:B3"; without it
		/// the points stand at 1 to n.
		/// </summary>
		public string XValues
		{
			get
			{
				return this.xValues;
			}
			set
			{
				this.xValues = value;
			}
		}

		/// <summary>
		/// The range of the sizes of a bubble series' bubbles, such as "C1:C3".
		/// </summary>
		public string BubbleSizes
		{
			get
			{
				return this.bubbleSizes;
			}
			set
			{
				this.bubbleSizes = value;
			}
		}

		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}
	}
}
