using System.Collections;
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
		/// The font of the whole text, made on first use from the owner's workbook.
		/// </summary>
		internal Font Font
		{
			get
			{
				if (this.font == null)
				{
					this.font = new Font(this.owner.method_29(), null, false);
				}
				return this.font;
			}
		}

		/// <summary>
		/// The font if it was ever set or read, else null; unlike Font, this never makes one.
		/// </summary>
		internal Font method_7()
		{
			return this.font;
		}

		internal TextOrientationType TextOrientationType = TextOrientationType.NoRotation;

		internal TextDirectionType textDirectionType_0;

		/// <summary>
		/// Whether runs of the text carry their own fonts.
		/// </summary>
		internal bool IsRichText
		{
			get
			{
				return this.characters != null && this.characters.Count > 0;
			}
		}

		/// <summary>
		/// The formatted runs of the text as FontSetting, in text order.
		/// </summary>
		internal ArrayList GetCharacters()
		{
			if (this.characters == null)
			{
				this.characters = new ArrayList();
			}
			return this.characters;
		}

		/// <summary>
		/// Takes the text, its font and runs, alignment, rotation and direction of another shape's
		/// text; the owner stays.
		/// </summary>
		internal void Copy(RichTextCell source)
		{
			this.text = source.text;
			this.TextHorizontalAlignment = source.TextHorizontalAlignment;
			this.TextVerticalAlignment = source.TextVerticalAlignment;
			this.short_0 = source.short_0;
			this.TextOrientationType = source.TextOrientationType;
			this.textDirectionType_0 = source.textDirectionType_0;
			if (source.font != null)
			{
				this.Font.Copy(source.font);
			}
			this.characters = null;
			if (source.characters != null)
			{
				foreach (FontSetting run in source.characters)
				{
					FontSetting copy = new FontSetting(run.StartIndex, run.Length, this.owner.method_29(), false);
					copy.Copy(run);
					this.GetCharacters().Add(copy);
				}
			}
		}

		private Shape owner;

		private string text;

		private Font font;

		private ArrayList characters;
	}
}
