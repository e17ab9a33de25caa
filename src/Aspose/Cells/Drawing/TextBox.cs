/*
 * Text box shape that gets its own rich-text holder when created; copying delegates entirely to
 * the base shape copy.
 */
namespace Aspose.Cells.Drawing
{
	using App.Formatting.Tokens;
	using System.Runtime.InteropServices;

	[ComVisible(true)]
	public class TextBox : Shape
	{
		internal TextBox(Aspose.Cells.Drawing.ShapeCollection collection) : base(collection, MsoDrawingType.TextBox, collection)
		{
			this.richText = new RichTextCell(this);
		}

		internal void Copy(TextBox source, CopyOptions copyOptions)
		{
			base.Copy(source, copyOptions);
		}
	}
}
