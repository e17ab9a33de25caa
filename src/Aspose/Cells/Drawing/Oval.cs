/*
 * Oval shape created with the Oval auto-shape type; it keeps no state of its own and copying uses
 * the base shape copy.
 */
namespace Aspose.Cells.Drawing
{
	using System.Runtime.InteropServices;

	[ComVisible(true)]
	public class Oval : Shape
	{
		internal Oval(Aspose.Cells.Drawing.ShapeCollection collection) : base(collection, Aspose.Cells.Drawing.MsoDrawingType.Oval, Aspose.Cells.Drawing.AutoShapeType.Oval, collection)
		{
		}

		internal void Copy(Oval source, CopyOptions copyOptions)
		{
			base.Copy(source, copyOptions);
		}
	}
}
