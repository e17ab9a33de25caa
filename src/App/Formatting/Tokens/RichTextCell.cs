using Aspose.Cells;
using Aspose.Cells.Drawing;

namespace App.Formatting.Tokens
{
	/// <summary>
	/// The text a drawing object holds, with its alignment in the shape and its rotation.
	/// </summary>
	internal class RichTextCell
	{
		internal RichTextCell(Shape owner)
		{
			this.owner = owner;
		}

		internal string Text
		{
			get
			{
				return this.text;
			}
			set
			{
				this.text = value;
			}
		}

		internal TextAlignmentType TextHorizontalAlignment = TextAlignmentType.Left;

		internal TextAlignmentType TextVerticalAlignment = TextAlignmentType.Top;

		/// <summary>
		/// The rotation of the text in degrees.
		/// </summary>
		internal short short_0;

		/// <summary>
		/// Takes the text, alignment and rotation of another shape's text; the owner stays.
		/// </summary>
		internal void Copy(RichTextCell source)
		{
			this.text = source.text;
			this.TextHorizontalAlignment = source.TextHorizontalAlignment;
			this.TextVerticalAlignment = source.TextVerticalAlignment;
			this.short_0 = source.short_0;
		}

		private Shape owner;

		private string text;
	}
}
