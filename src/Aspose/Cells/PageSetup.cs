using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// How a worksheet is printed: orientation, paper, and the header and footer texts of its three
	/// sections (0 left, 1 centre, 2 right).
	/// </summary>
	[ComVisible(true)]
	public class PageSetup
	{
		private PageOrientationType orientation = PageOrientationType.Portrait;

		private PaperSizeType paperSize = PaperSizeType.PaperLetter;

		private string[] headers = new string[3];

		private string[] footers = new string[3];

		internal PageSetup()
		{
		}

		public PageOrientationType Orientation
		{
			get
			{
				return this.orientation;
			}
			set
			{
				this.orientation = value;
			}
		}

		public PaperSizeType PaperSize
		{
			get
			{
				return this.paperSize;
			}
			set
			{
				this.paperSize = value;
			}
		}

		/// <summary>
		/// Sets the header text of a section; the text may hold codes such as &P, &N, &A, &B.
		/// </summary>
		public void SetHeader(int section, string headerScript)
		{
			this.headers[section] = headerScript;
		}

		public string GetHeader(int section)
		{
			return this.headers[section];
		}

		public void SetFooter(int section, string footerScript)
		{
			this.footers[section] = footerScript;
		}

		public string GetFooter(int section)
		{
			return this.footers[section];
		}

		/// <summary>
		/// The whole header or footer text: each set section's text after its &L, &C or &R code.
		/// </summary>
		internal string GetText(bool isHeader)
		{
			string[] texts = isHeader ? this.headers : this.footers;
			string text = "";
			for (int i = 0; i < 3; i++)
			{
				if (texts[i] != null)
				{
					text += "&" + "LCR"[i] + texts[i];
				}
			}
			return text;
		}
	}
}
