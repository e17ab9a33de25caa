using System.Drawing;
using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// How data bars of negative values are filled and bordered.
	/// </summary>
	[ComVisible(true)]
	public class NegativeBarFormat
	{
		private NegativeBarColorType colorType = NegativeBarColorType.Color;

		private NegativeBarColorType borderColorType = NegativeBarColorType.Color;

		private Color color = Color.Red;

		private Color borderColor = Color.Red;

		internal NegativeBarFormat()
		{
		}

		public NegativeBarColorType ColorType
		{
			get
			{
				return this.colorType;
			}
			set
			{
				this.colorType = value;
			}
		}

		public NegativeBarColorType BorderColorType
		{
			get
			{
				return this.borderColorType;
			}
			set
			{
				this.borderColorType = value;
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

		public Color BorderColor
		{
			get
			{
				return this.borderColor;
			}
			set
			{
				this.borderColor = value;
			}
		}

		/// <summary>
		/// The border colour as the file writes it.
		/// </summary>
		internal InternalColor GetBorderInternalColor()
		{
			return DataBar.ToInternalColor(this.borderColor);
		}

		/// <summary>
		/// The fill colour as the file writes it.
		/// </summary>
		internal InternalColor GetInternalColor()
		{
			return DataBar.ToInternalColor(this.color);
		}
	}
}
