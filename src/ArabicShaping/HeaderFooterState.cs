using System.Collections;
using Aspose.Cells;

namespace ArabicShaping
{
	/// <summary>
	/// Expands one header or footer text for one page: the handlers in lineBreakToken to fontCodeToken
	/// consume the text, and the runs they end land in three sections (left, centre, right), each a
	/// list of lines of PageTextItem runs.
	/// </summary>
	internal class HeaderFooterState
	{
		internal HeaderFooterState(Worksheet worksheet, int pageNumber, int pageCount, float maxWidth)
		{
			this.worksheet_0 = worksheet;
			this.int_0 = pageNumber;
			this.int_1 = pageCount;
			this.float_2 = maxWidth;
			this.font_0 = new Font(worksheet.Workbook.Worksheets, null, false);
			this.lineBreakToken = new LineBreakToken(this);
			this.textWrapToken = new TextWrapToken(this);
			this.lineResetToken = new LineResetToken(this);
			this.sectionCodeToken = new SectionCodeToken(this);
			this.pictureToken = this.sectionCodeToken;
			this.specialCodeToken = new SpecialCodeToken(this);
			this.sectionBreakToken = new SectionBreakToken(this);
			this.fontCodeToken = new FontCodeToken(this);
			for (int i = 0; i < 3; i++)
			{
				this.arrayList_0[i] = new ArrayList();
				this.arrayList_0[i].Add(new ArrayList());
			}
		}

		/// <summary>
		/// Runs the handlers over text; the lines end in arrayList_0.
		/// </summary>
		internal void Parse(string text)
		{
			this.currentToken = this.lineBreakToken;
			while (this.currentToken.Parse(ref text) == ParseResult.Continue)
			{
				if (text.Length == 0)
				{
					this.currentToken = this.lineBreakToken;
				}
			}
			this.EndRun();
		}

		/// <summary>
		/// Sets the font from a code's "Name,Style" text, e.g. "Arial,Bold Italic"; "-" keeps the name.
		/// </summary>
		internal void SetFont(string fontName)
		{
			int comma = fontName.IndexOf(',');
			string name = (comma < 0) ? fontName : fontName.Substring(0, comma);
			if (name.Length != 0 && name != "-")
			{
				this.font_0.Name = name;
			}
			if (comma >= 0)
			{
				string style = fontName.Substring(comma + 1).ToLowerInvariant();
				this.font_0.IsBold = style.Contains("bold");
				this.font_0.IsItalic = style.Contains("italic");
			}
		}

		/// <summary>
		/// Starts a new line in the current section.
		/// </summary>
		internal void StartLine()
		{
			this.arrayList_0[this.int_2].Add(new ArrayList());
		}

		/// <summary>
		/// Switches to the section int_2 names, and back to the default font.
		/// </summary>
		internal void ResetFont()
		{
			this.font_0 = new Font(this.worksheet_0.Workbook.Worksheets, null, false);
		}

		/// <summary>
		/// Ends the pending text string_0 as a run in the current font, or adds it to the line's
		/// last run when that has the same font. An empty run is kept only to give an empty line
		/// its height.
		/// </summary>
		internal void EndRun()
		{
			ArrayList lines = this.arrayList_0[this.int_2];
			ArrayList line = (ArrayList)lines[lines.Count - 1];
			PageTextItem last = (line.Count == 0) ? null : ((PageTextItem)line[line.Count - 1]);
			if (last != null && this.string_0.Length != 0 && last.Font.IsSameAs(this.font_0) && last.Font.Underline == this.font_0.Underline)
			{
				last.Text += this.string_0;
				last.Width = TextMeasure.MeasureText(last.Text, last.Font, this.double_0).Width;
			}
			else if (this.string_0.Length != 0 || line.Count == 0)
			{
				Font font = new Font(this.worksheet_0.Workbook.Worksheets, null, false);
				font.Copy(this.font_0);
				System.Drawing.SizeF size = TextMeasure.MeasureText(this.string_0.Length == 0 ? "I" : this.string_0, font, this.double_0);
				line.Add(new PageTextItem(this.string_0, font, 0f, 0f, this.string_0.Length == 0 ? 0f : size.Width, size.Height));
			}
			this.string_0 = "";
		}

		public Worksheet worksheet_0;

		/// <summary>
		/// The page number (&P) and the page count (&N).
		/// </summary>
		public int int_0;

		public int int_1;

		/// <summary>
		/// The section: 0 left, 1 centre (where text without a section code goes), 2 right.
		/// </summary>
		public int int_2 = 1;

		public float float_2;

		public double double_0 = 1.0;

		public Font font_0;

		public string string_0 = "";

		public ArrayList[] arrayList_0 = new ArrayList[3];

		public HeaderFooterCode lineBreakToken;

		public HeaderFooterCode textWrapToken;

		public HeaderFooterCode lineResetToken;

		public HeaderFooterCode pictureToken;

		public HeaderFooterCode sectionCodeToken;

		public HeaderFooterCode specialCodeToken;

		public HeaderFooterCode currentToken;

		public HeaderFooterCode sectionBreakToken;

		public HeaderFooterCode fontCodeToken;
	}
}
