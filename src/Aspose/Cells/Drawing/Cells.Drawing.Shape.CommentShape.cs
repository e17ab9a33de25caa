/*
 * A Shape of drawing type Comment, tied to the Comment that owns it and given a RichTextCell when
 * created. Copying copies the base shape first, then copies the source's comment into this shape's
 * own comment.
 */
using App.Formatting.Tokens;

namespace Aspose.Cells.Drawing
{
    /// <summary>
    /// Represents comment shape.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public class CommentShape : Shape
    {
        private Comment comment;

        internal CommentShape(ShapeCollection shapes, Comment ownerComment)
            : base(shapes, MsoDrawingType.Comment, shapes)
        {
            comment = ownerComment;
            // Each comment shape gets its own text holder, created only after the base constructor
            // has run.
            richText = new RichTextCell(this);
        }

        internal Comment GetComment()
        {
            return comment;
        }

        /// <summary>
        /// Gets the comment.
        /// </summary>
        public Comment Comment
        {
            get
            {
                return comment;
            }
        }

        internal void Copy(CommentShape source, CopyOptions options)
        {
            base.Copy(source, options);
            comment.Copy(source.comment);
        }
    }
}
