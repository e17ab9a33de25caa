using App.Formatting.Tokens;

namespace Aspose.Cells.Drawing
{
    /// <summary>
    /// Represents a label shape.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public class Label : Shape
    {
        /// <summary>
        /// Also creates a RichTextCell in richText, so a new label always has somewhere to hold
        /// text.
        /// </summary>
        internal Label(ShapeCollection shapes)
            : base(shapes, MsoDrawingType.Label, shapes)
        {
            richText = new RichTextCell(this);
        }

        internal void Copy(Label source, CopyOptions options)
        {
            base.Copy(source, options);
            // The text is copied only when the source has a richText; otherwise this label
            // keeps its own text.
            if (source.richText != null)
            {
                GetRichText().Copy(source.richText);
            }
        }
    }
}
