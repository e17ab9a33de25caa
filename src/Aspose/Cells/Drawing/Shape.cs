using System.Runtime.InteropServices;

namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// A drawing object on a worksheet: an auto shape, a form control, a picture, a comment box or
	/// a group of them.
	/// </summary>
	[ComVisible(true)]
	public class Shape
	{
		public bool IsHidden
		{
			get
			{
				return this.isHidden;
			}
			set
			{
				this.isHidden = value;
			}
		}

		public MsoFormatPicture FormatPicture
		{
			get
			{
				return this.formatPicture;
			}
		}

		public TextOverflowType TextVerticalOverflow
		{
			get
			{
				return this.textVerticalOverflow;
			}
			set
			{
				this.textVerticalOverflow = value;
			}
		}

		public TextOverflowType TextHorizontalOverflow
		{
			get
			{
				return this.textHorizontalOverflow;
			}
			set
			{
				this.textHorizontalOverflow = value;
			}
		}

		private bool isHidden;

		private MsoFormatPicture formatPicture = new MsoFormatPicture();

		private TextOverflowType textVerticalOverflow = TextOverflowType.Overflow;

		private TextOverflowType textHorizontalOverflow = TextOverflowType.Overflow;
	}
}
