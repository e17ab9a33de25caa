using System.Collections;
using System.Runtime.InteropServices;

namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// The points of a path segment.
	/// </summary>
	[ComVisible(true)]
	public class ShapePathPointCollection : CollectionBase
	{
		public ShapePathPoint this[int index]
		{
			get
			{
				return (ShapePathPoint)this.InnerList[index];
			}
		}
	}
}
