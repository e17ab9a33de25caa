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
