/*
 * Geometry for a preset auto shape identified by ShapeType, never reported as custom. Copy needs
 * an AutoShapeGeometry source, or the cast throws.
 */
using Aspose.Cells.Drawing;

namespace Snapshots
{
    internal class AutoShapeGeometry : Geometry
    {
        internal AutoShapeType ShapeType;

        internal AutoShapeGeometry(Shape shape)
		{
		}

        internal override bool IsCustom
        {
            get
            {
                return false;
            }
        }

        internal override void Copy(Geometry source)
        {
            base.Copy(source);
            ShapeType = ((AutoShapeGeometry)source).ShapeType;
        }
	}
}
