/*
 * Shape record with an untyped list of child entries; the base constructor does all naming.
 */
namespace App.Records
{
    using Aspose.Cells.Drawing;
    using System.Collections;

    internal class ShapeInfoWithChildren : ShapeInfo
    {
        internal ArrayList Children = new ArrayList();

        internal ShapeInfoWithChildren(Shape shape_1) : base(shape_1)
        {
        }
    }
}
