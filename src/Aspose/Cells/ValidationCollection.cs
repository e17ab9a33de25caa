using System.Collections;
using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// The data validations of a worksheet.
	/// </summary>
	[ComVisible(true)]
	public class ValidationCollection : CollectionBase
	{
		internal ValidationCollection()
		{
		}

		public Validation this[int index]
		{
			get
			{
				return (Validation)this.InnerList[index];
			}
		}
	}
}
