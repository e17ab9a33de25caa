using System.Drawing;
using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// The border of data bars.
	/// </summary>
	[ComVisible(true)]
	public class DataBarBorder
	{
		private DataBarBorderType type = DataBarBorderType.DataBarBorderNone;

		private Color color = Color.Black;

		internal DataBarBorder()
		{
		}

		public DataBarBorderType Type
		{
			get
			{
				return this.type;
			}
			set
			{
				this.type = value;
			}
		}

		public Color Color
		{
			get
			{
				return this.color;
			}
			set
			{
				this.color = value;
			}
		}

		internal InternalColor GetInternalColor()
		{
			return DataBar.ToInternalColor(this.color);
		}
	}
}
