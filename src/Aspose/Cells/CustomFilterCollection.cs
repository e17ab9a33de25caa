using System.Collections;
using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// The one or two custom criteria of a column, joined by And or Or.
	/// </summary>
	[ComVisible(true)]
	public class CustomFilterCollection : CollectionBase
	{
		private bool and;

		internal CustomFilterCollection()
		{
		}

		public bool And
		{
			get
			{
				return this.and;
			}
			set
			{
				this.and = value;
			}
		}

		public CustomFilter this[int index]
		{
			get
			{
				return (CustomFilter)this.InnerList[index];
			}
		}
	}
}
