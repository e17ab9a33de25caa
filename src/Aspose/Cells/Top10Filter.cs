using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// Keeps the top or bottom items of a column, by count or percent.
	/// </summary>
	[ComVisible(true)]
	public class Top10Filter
	{
		private bool isTop;

		private bool isPercent;

		private int items;

		private object criteria;

		internal Top10Filter(bool isTop, bool isPercent, int items, object criteria)
		{
			this.isTop = isTop;
			this.isPercent = isPercent;
			this.items = items;
			this.criteria = criteria;
		}

		public bool IsTop
		{
			get
			{
				return this.isTop;
			}
		}

		public bool IsPercent
		{
			get
			{
				return this.isPercent;
			}
		}

		public int Items
		{
			get
			{
				return this.items;
			}
		}

		/// <summary>
		/// The value the filter cuts at, when worked out.
		/// </summary>
		public object Criteria
		{
			get
			{
				return this.criteria;
			}
		}
	}
}
