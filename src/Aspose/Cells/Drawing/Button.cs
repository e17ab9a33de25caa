/*
 * Button shape created with its own rich-text holder; copying delegates entirely to the base shape
 * copy.
 */
namespace Aspose.Cells.Drawing
{
	using App.Formatting.Tokens;
	using System.Runtime.InteropServices;

	[ComVisible(true)]
	public class Button : Shape
	{
		internal Button(ShapeCollection collection) : base(collection, MsoDrawingType.Button, collection)
		{
			this.richText = new RichTextCell(this);
		}

		internal void Copy(Button source, CopyOptions copyOptions)
		{
			base.Copy(source, copyOptions);
		}
	}
}
