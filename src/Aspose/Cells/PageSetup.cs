using System.Runtime.InteropServices;
using App.Formatting.Tokens;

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

		private string[] evenHeaders = new string[3];

		private string[] evenFooters = new string[3];

		private bool isHFDiffOddEven;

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
		/// True when even pages take the texts set by SetEvenHeader and SetEvenFooter.
		/// </summary>
		public bool IsHFDiffOddEven
		{
			get
			{
				return this.isHFDiffOddEven;
			}
			set
			{
				this.isHFDiffOddEven = value;
			}
		}

		public void SetEvenHeader(int section, string headerScript)
		{
			this.evenHeaders[section] = headerScript;
		}

		public void SetEvenFooter(int section, string footerScript)
		{
			this.evenFooters[section] = footerScript;
		}

		/// <summary>
		/// The whole header or footer text of odd (Item0), even or first pages; no first-page
		/// texts are kept, so theirs is empty.
		/// </summary>
		internal string GetHeaderFooterText(bool isHeader, HeaderFooterSection section)
		{
			if (section == HeaderFooterSection.First)
			{
				return "";
			}
			if (section == HeaderFooterSection.Even)
			{
				return Join(isHeader ? this.evenHeaders : this.evenFooters);
			}
			return this.GetText(isHeader);
		}

		/// <summary>
		/// The flags of the HEADERFOOTER record: different odd and even pages (1), then scaled
		/// with the document (4) and aligned with the margins (8), which are always on here.
		/// </summary>
		internal byte GetHeaderFooterFlags()
		{
			return (byte)((this.isHFDiffOddEven ? 1 : 0) | 12);
		}

		/// <summary>
		/// The whole header or footer text: each set section's text after its &L, &C or &R code.
		/// </summary>
		internal string GetText(bool isHeader)
		{
			return Join(isHeader ? this.headers : this.footers);
		}

		private static string Join(string[] texts)
		{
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
