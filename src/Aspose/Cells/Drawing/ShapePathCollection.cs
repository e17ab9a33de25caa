using System.Collections;
using System.Runtime.InteropServices;

namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// The paths of a custom geometry.
	/// </summary>
	[ComVisible(true)]
	public class ShapePathCollection : CollectionBase
	{
		public ShapePath this[int index]
		{
			get
			{
				return (ShapePath)this.InnerList[index];
			}
		}
	}
}
