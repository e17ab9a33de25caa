using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// One custom criterion: an operator and the value compared with.
	/// </summary>
	[ComVisible(true)]
	public class CustomFilter
	{
		private FilterOperatorType filterOperatorType;

		private object criteria;

		internal CustomFilter(FilterOperatorType filterOperatorType, object criteria)
		{
			this.filterOperatorType = filterOperatorType;
			this.criteria = criteria;
		}

		public FilterOperatorType FilterOperatorType
		{
			get
			{
				return this.filterOperatorType;
			}
		}

		public object Criteria
		{
			get
			{
				return this.criteria;
			}
		}
	}
}
