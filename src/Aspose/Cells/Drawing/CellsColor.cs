using System.Drawing;
using System.Runtime.InteropServices;

namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// A colour of a drawing object: an RGB value or a colour of the workbook's theme or palette.
	/// </summary>
	[ComVisible(true)]
	public class CellsColor
	{
		internal CellsColor(Workbook workbook)
		{
			this.workbook = workbook;
			this.internalColor = new InternalColor(true);
		}

		/// <summary>
		/// The colour as it shows in the workbook.
		/// </summary>
		public Color Color
		{
			get
			{
				return this.internalColor.ToDrawingColor(this.workbook);
			}
			set
			{
				this.internalColor.SetColor(ColorType.RGB, value.ToArgb());
			}
		}

		internal InternalColor internalColor;

		private Workbook workbook;
	}
}
