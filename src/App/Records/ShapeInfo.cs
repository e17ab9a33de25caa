/*
 * Derives a label, link target and encoded key for a drawing shape. Link info supplies them when
 * present; otherwise pictures use the shape name, and other shapes get a prefixed encoding of
 * their drawing record's shape id.
 */
namespace App.Records
{
    using Aspose.Cells;
    using Aspose.Cells.Drawing;
    using System.Runtime.CompilerServices;

    internal class ShapeInfo : ShapeInfoBase
    {
        internal ShapeInfo(Shape shape_1)
        {
            this.SourceShape = shape_1;
            string str = "\0s";
            if (shape_1.LinkInfo != null)
            {
                if (shape_1.LinkInfo.Name != null)
                {
                    this.Label = shape_1.LinkInfo.Name;
                    if (shape_1.LinkInfo.Target == null)
                    {
                        // A name-only link keys on the name; a target, if present, overrides this
                        // key below.
                        this.EncodedKey = StringIdResolver.EncodeId(StringIdResolver.ComputeId(this.Label));
                    }
                }
                if (shape_1.LinkInfo.Target != null)
                {
                    this.LinkTarget = shape_1.LinkInfo.Target;
                    this.EncodedKey = StringIdResolver.EncodeId(StringIdResolver.ComputeId(this.LinkTarget));
                }
            }
            // With no link name, non-pictures get a label of the prefix plus their encoded shape
            // id.
            if (this.Label == null)
            {
                MsoDrawingType msoDrawingType = shape_1.MsoDrawingType;
                if (msoDrawingType == MsoDrawingType.Picture)
                {
                    this.Label = shape_1.Name;
                }
                else
                {
                    this.EncodedKey = StringIdResolver.EncodeId(shape_1.GetDrawingContainer().GetShapeRecord().GetShapeId());
                    this.Label = str + this.EncodedKey;
                }
            }
            // For a picture without a target, this also replaces any key taken from a link name.
            if (this.LinkTarget == null)
            {
                MsoDrawingType type2 = shape_1.MsoDrawingType;
                if (type2 == MsoDrawingType.Picture)
                {
                    this.EncodedKey = StringIdResolver.EncodeId(shape_1.GetDrawingContainer().GetShapeRecord().GetShapeId());
                    this.LinkTarget = str + this.EncodedKey;
                }
            }
        }
    }
}
