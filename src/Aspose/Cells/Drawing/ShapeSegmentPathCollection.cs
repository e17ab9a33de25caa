using System.Collections;
using System.Runtime.InteropServices;

namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// The segments of a shape path, in drawing order.
	/// </summary>
	[ComVisible(true)]
	public class ShapeSegmentPathCollection : CollectionBase
	{
		public ShapeSegmentPath this[int index]
		{
			get
			{
				return (ShapeSegmentPath)this.InnerList[index];
			}
		}
	}
}
