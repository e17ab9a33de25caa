/*
 * A Shape whose constructors fix the drawing type to CellsDrawing and pass the collection twice to
 * the base constructor. The auto-shape type is Unknown unless one is given. Copying adds nothing
 * beyond the base Shape copy.
 */
namespace Aspose.Cells.Drawing
{
    /// <summary>
    /// Represents the cells drawing shape.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public class CellsDrawing : Shape
    {
        internal CellsDrawing(ShapeCollection shapes)
            : base(shapes, MsoDrawingType.CellsDrawing, AutoShapeType.Unknown, shapes)
        {
        }

        internal CellsDrawing(ShapeCollection shapes, AutoShapeType autoShapeType)
            : base(shapes, MsoDrawingType.CellsDrawing, autoShapeType, shapes)
        {
        }

        internal void Copy(CellsDrawing source, CopyOptions options)
        {
            base.Copy(source, options);
        }
    }
}
