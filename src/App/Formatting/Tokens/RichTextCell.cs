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
		internal short rotationAngle;

		/// <summary>
		/// The font of the whole text, made on first use from the owner's workbook.
		/// </summary>
		internal Font Font
		{
			get
			{
				if (this.font == null)
				{
					this.font = new Font(this.owner.GetWorksheets(), null, false);
				}
				return this.font;
			}
		}

		/// <summary>
		/// The font if it was ever set or read, else null; unlike Font, this never makes one.
		/// </summary>
		internal Font GetFontIfSet()
		{
			return this.font;
		}

		internal TextOrientationType TextOrientationType = TextOrientationType.NoRotation;

		internal TextDirectionType textDirection;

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
		/// The run of characters start..start+length-1 as one FontSetting whose font can be
		/// changed; the runs around it keep their fonts.
		/// </summary>
		internal FontSetting Characters(int startIndex, int length)
		{
			ArrayList runs = this.GetCharacters();
			if (runs.Count == 0)
			{
				FontSetting whole = new FontSetting(0, this.text == null ? 0 : this.text.Length, this.owner.GetWorksheets(), false);
				whole.Font.Copy(this.Font);
				runs.Add(whole);
			}
			int end = startIndex + length;
			SplitAt(runs, startIndex);
			SplitAt(runs, end);
			// After the splits a run starts at startIndex, unless it lies past the text; the runs
			// up to end join it.
			int first = 0;
			while (first < runs.Count && ((FontSetting)runs[first]).StartIndex < startIndex)
			{
				first++;
			}
			if (first == runs.Count || ((FontSetting)runs[first]).StartIndex != startIndex)
			{
				FontSetting run = new FontSetting(startIndex, length, this.owner.GetWorksheets(), false);
				run.Font.Copy(this.Font);
				runs.Insert(first, run);
			}
			while (first + 1 < runs.Count && ((FontSetting)runs[first + 1]).StartIndex < end)
			{
				runs.RemoveAt(first + 1);
			}
			FontSetting result = (FontSetting)runs[first];
			result.SetLength(length);
			return result;
		}

		private static void SplitAt(ArrayList runs, int position)
		{
			for (int i = 0; i < runs.Count; i++)
			{
				FontSetting run = (FontSetting)runs[i];
				if (run.StartIndex < position && run.StartIndex + run.Length > position)
				{
					FontSetting tail = new FontSetting(position, run.StartIndex + run.Length - position, run.Worksheets, false);
					tail.Font.Copy(run.Font);
					run.SetLength(position - run.StartIndex);
					runs.Insert(i + 1, tail);
					return;
				}
			}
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
			this.rotationAngle = source.rotationAngle;
			this.TextOrientationType = source.TextOrientationType;
			this.textDirection = source.textDirection;
			this.isTextWrapped = source.isTextWrapped;
			if (source.font != null)
			{
				this.Font.Copy(source.font);
			}
			this.characters = null;
			if (source.characters != null)
			{
				foreach (FontSetting run in source.characters)
				{
					FontSetting copy = new FontSetting(run.StartIndex, run.Length, this.owner.GetWorksheets(), false);
					copy.Copy(run);
					this.GetCharacters().Add(copy);
				}
			}
		}

		/// <summary>
		/// Whether the text is locked when the sheet is protected. Nothing in the build sets it yet.
		/// </summary>
		internal bool IsLocked()
		{
			return this.locked;
		}

		/// <summary>
		/// Whether the last line of justified or distributed text is spread as well. Nothing in
		/// the build sets it yet.
		/// </summary>
		internal bool IsJustifyLastLine()
		{
			return this.justifyLastLine;
		}

		/// <summary>
		/// Whether the text wraps at the shape's width; when false an auto-sized shape takes the
		/// width of its longest line. Nothing in the build sets it yet.
		/// </summary>
		internal bool isTextWrapped;

		private bool locked = true;

		private bool justifyLastLine;

		private Shape owner;

		private string text;

		private Font font;

		private ArrayList characters;
	}
}
