using System.Collections;
using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// The values a column keeps: strings and DateTimeGroupItems.
	/// </summary>
	[ComVisible(true)]
	public class MultipleFilterCollection : CollectionBase
	{
		private bool matchBlank;

		internal MultipleFilterCollection()
		{
		}

		public bool MatchBlank
		{
			get
			{
				return this.matchBlank;
			}
			set
			{
				this.matchBlank = value;
			}
		}

		public object this[int index]
		{
			get
			{
				return this.InnerList[index];
			}
		}
	}
}
