/*
 * Rectangle shape created with the Rectangle drawing and auto-shape types; it keeps no state of
 * its own, so copying uses only the base shape copy.
 */
namespace Aspose.Cells.Drawing
{
	using System.Runtime.InteropServices;

	[ComVisible(true)]
	public class RectangleShape : Shape
	{
		internal RectangleShape(Aspose.Cells.Drawing.ShapeCollection collection) : base(collection, Aspose.Cells.Drawing.MsoDrawingType.Rectangle, Aspose.Cells.Drawing.AutoShapeType.Rectangle, collection)
		{
		}

		internal void Copy(RectangleShape source, CopyOptions copyOptions)
		{
			base.Copy(source, copyOptions);
		}
	}
}
