using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// A filter worked out when applied; Value and MaxValue hold the computed bounds.
	/// </summary>
	[ComVisible(true)]
	public class DynamicFilter
	{
		private DynamicFilterType dynamicFilterType;

		private object value;

		private object maxValue;

		internal DynamicFilter(DynamicFilterType dynamicFilterType, object value, object maxValue)
		{
			this.dynamicFilterType = dynamicFilterType;
			this.value = value;
			this.maxValue = maxValue;
		}

		public DynamicFilterType DynamicFilterType
		{
			get
			{
				return this.dynamicFilterType;
			}
		}

		public object Value
		{
			get
			{
				return this.value;
			}
		}

		public object MaxValue
		{
			get
			{
				return this.maxValue;
			}
		}
	}
}
