using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// Filters a column by a fill or font colour.
	/// </summary>
	[ComVisible(true)]
	public class ColorFilter
	{
		internal int int_0;

		private bool filterByFillColor;

		internal ColorFilter(int argb, bool filterByFillColor)
		{
			this.int_0 = argb;
			this.filterByFillColor = filterByFillColor;
		}

		public bool FilterByFillColor
		{
			get
			{
				return this.filterByFillColor;
			}
		}

		internal int GetARGB()
		{
			return this.int_0;
		}
	}
}
