using System.Drawing;
using System.Runtime.InteropServices;
using Aspose.Cells.Charts;

namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// The fill of a chart element's area.
	/// </summary>
	[ComVisible(true)]
	public class Area
	{
		private Color foregroundColor;

		private FormattingType formatting;

		/// <summary>
		/// The colour the area is filled with; setting it makes the formatting custom.
		/// </summary>
		public Color ForegroundColor
		{
			get
			{
				return this.foregroundColor;
			}
			set
			{
				this.foregroundColor = value;
				this.formatting = FormattingType.Custom;
			}
		}

		public FormattingType Formatting
		{
			get
			{
				return this.formatting;
			}
			set
			{
				this.formatting = value;
			}
		}
	}
}
