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
			this.worksheet = worksheet;
			this.pageNumber = pageNumber;
			this.pageCount = pageCount;
			this.maxWidth = maxWidth;
			this.currentFont = new Font(worksheet.Workbook.Worksheets, null, false);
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
				this.sections[i] = new ArrayList();
				this.sections[i].Add(new ArrayList());
			}
		}

		/// <summary>
		/// Runs the handlers over text; the lines end in sections.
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
				this.currentFont.Name = name;
			}
			if (comma >= 0)
			{
				string style = fontName.Substring(comma + 1).ToLowerInvariant();
				this.currentFont.IsBold = style.Contains("bold");
				this.currentFont.IsItalic = style.Contains("italic");
			}
		}

		/// <summary>
		/// Starts a new line in the current section.
		/// </summary>
		internal void StartLine()
		{
			this.sections[this.section].Add(new ArrayList());
		}

		/// <summary>
		/// Switches back to the default font in the current section.
		/// </summary>
		internal void ResetFont()
		{
			this.currentFont = new Font(this.worksheet.Workbook.Worksheets, null, false);
		}

		/// <summary>
		/// Ends the pending text pendingText as a run in the current font, or adds it to the line's
		/// last run when that has the same font. An empty run is kept only to give an empty line
		/// its height.
		/// </summary>
		internal void EndRun()
		{
			ArrayList lines = this.sections[this.section];
			ArrayList line = (ArrayList)lines[lines.Count - 1];
			PageTextItem last = (line.Count == 0) ? null : ((PageTextItem)line[line.Count - 1]);
			if (last != null && this.pendingText.Length != 0 && last.Font.IsSameAs(this.currentFont) && last.Font.Underline == this.currentFont.Underline)
			{
				last.Text += this.pendingText;
				last.Width = TextMeasure.MeasureText(last.Text, last.Font, this.scale).Width;
			}
			else if (this.pendingText.Length != 0 || line.Count == 0)
			{
				Font font = new Font(this.worksheet.Workbook.Worksheets, null, false);
				font.Copy(this.currentFont);
				System.Drawing.SizeF size = TextMeasure.MeasureText(this.pendingText.Length == 0 ? "I" : this.pendingText, font, this.scale);
				line.Add(new PageTextItem(this.pendingText, font, 0f, 0f, this.pendingText.Length == 0 ? 0f : size.Width, size.Height));
			}
			this.pendingText = "";
		}

		public Worksheet worksheet;

		/// <summary>
		/// The page number (&P) and the page count (&N).
		/// </summary>
		public int pageNumber;

		public int pageCount;

		/// <summary>
		/// The section: 0 left, 1 centre (where text without a section code goes), 2 right.
		/// </summary>
		public int section = 1;

		public float maxWidth;

		public double scale = 1.0;

		public Font currentFont;

		public string pendingText = "";

		public ArrayList[] sections = new ArrayList[3];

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
