/*
 * Shape record with caption and description slots; the constructor runs base naming, then sets a
 * fixed tag.
 */
namespace App.Records
{
    using Aspose.Cells;
    using Aspose.Cells.Drawing;

    internal class ShapeLinkInfo : ShapeInfo
    {
        internal string Caption;
        internal string Description;

        internal ShapeLinkInfo(Shape shape_1) : base(shape_1)
        {
            this.SourceShape = shape_1;
            this.Tag = "#\0t75";
        }
    }
}
