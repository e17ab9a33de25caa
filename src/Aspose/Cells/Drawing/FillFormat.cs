using System.Drawing;
using System.Runtime.InteropServices;

namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// The fill of a shape: its kind and the settings of each kind (solid colour, gradient,
	/// picture, pattern with its two colours). Automatic takes the fill from the shape's style.
	/// </summary>
	[ComVisible(true)]
	public class FillFormat
	{
		private Workbook workbook;

		private FillType type = FillType.Automatic;

		private SolidFill solidFill = new SolidFill();

		private GradientFill gradientFill;

		private TextureFill textureFill = new TextureFill();

		private FillPattern pattern;

		private Color foreColor = Color.Black;

		private Color backColor = Color.White;

		internal FillFormat(Workbook workbook)
		{
			this.workbook = workbook;
		}

		public FillType Type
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

		public SolidFill SolidFill
		{
			get
			{
				return this.solidFill;
			}
		}

		/// <summary>
		/// The gradient, made on first use.
		/// </summary>
		public GradientFill GradientFill
		{
			get
			{
				if (this.gradientFill == null)
				{
					this.gradientFill = new GradientFill(this.workbook);
				}
				return this.gradientFill;
			}
		}

		public TextureFill TextureFill
		{
			get
			{
				return this.textureFill;
			}
		}

		public FillPattern Pattern
		{
			get
			{
				return this.pattern;
			}
			set
			{
				this.pattern = value;
			}
		}

		/// <summary>
		/// The pattern's foreground colour.
		/// </summary>
		public Color ForeColor
		{
			get
			{
				return this.foreColor;
			}
			set
			{
				this.foreColor = value;
			}
		}

		/// <summary>
		/// The pattern's background colour.
		/// </summary>
		public Color BackColor
		{
			get
			{
				return this.backColor;
			}
			set
			{
				this.backColor = value;
			}
		}

		/// <summary>
		/// Whether the shape is filled at all: false for a fill of type None.
		/// </summary>
		public bool IsVisible
		{
			get
			{
				return this.type != FillType.None;
			}
		}
	}
}
