using System.Runtime.InteropServices;

namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// A straight line drawn on a worksheet.
	/// </summary>
	[ComVisible(true)]
	public class LineShape : Shape
	{
		internal LineShape(ShapeCollection shapes) : base(shapes, MsoDrawingType.Line, AutoShapeType.Line, shapes)
		{
		}
	}
}
