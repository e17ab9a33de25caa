using System.Drawing;
using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// How a cell looks: its font, number format, alignment, fill and protection.
	/// </summary>
	[ComVisible(true)]
	public class Style
	{
		private WorksheetCollection worksheets;

		private Font font;

		private int number;

		private string custom;

		private TextAlignmentType horizontalAlignment = TextAlignmentType.General;

		private TextAlignmentType verticalAlignment = TextAlignmentType.Bottom;

		private bool isTextWrapped;

		private bool shrinkToFit;

		private int rotationAngle;

		private int indentLevel;

		private TextDirectionType textDirection = TextDirectionType.Context;

		private BackgroundType pattern = BackgroundType.None;

		private InternalColor foregroundColor = new InternalColor(false);

		private InternalColor backgroundColor = new InternalColor(false);

		private bool isLocked = true;

		private bool isFormulaHidden;

		internal Style(WorksheetCollection worksheets)
		{
			this.worksheets = worksheets;
			this.font = new Font(worksheets, this, false);
		}

		internal WorksheetCollection GetOwner()
		{
			return this.worksheets;
		}

		public Font Font
		{
			get
			{
				return this.font;
			}
		}

		/// <summary>
		/// The built-in number format index; 0 is General.
		/// </summary>
		public int Number
		{
			get
			{
				return this.number;
			}
			set
			{
				this.number = value;
				this.custom = null;
			}
		}

		/// <summary>
		/// A custom number format; when set it takes the place of Number.
		/// </summary>
		public string Custom
		{
			get
			{
				return this.custom;
			}
			set
			{
				this.custom = value;
			}
		}

		public TextAlignmentType HorizontalAlignment
		{
			get
			{
				return this.horizontalAlignment;
			}
			set
			{
				this.horizontalAlignment = value;
			}
		}

		public TextAlignmentType VerticalAlignment
		{
			get
			{
				return this.verticalAlignment;
			}
			set
			{
				this.verticalAlignment = value;
			}
		}

		public bool IsTextWrapped
		{
			get
			{
				return this.isTextWrapped;
			}
			set
			{
				this.isTextWrapped = value;
			}
		}

		public bool ShrinkToFit
		{
			get
			{
				return this.shrinkToFit;
			}
			set
			{
				this.shrinkToFit = value;
			}
		}

		/// <summary>
		/// Text rotation in degrees from -90 to 90, or 255 for text stacked top to bottom.
		/// </summary>
		public int RotationAngle
		{
			get
			{
				return this.rotationAngle;
			}
			set
			{
				if ((value < -90 || value > 90) && value != 255)
				{
					throw new CellsException(ExceptionType.InvalidData, "Rotation angle must be between -90 and 90, or 255.");
				}
				this.rotationAngle = value;
			}
		}

		public int IndentLevel
		{
			get
			{
				return this.indentLevel;
			}
			set
			{
				this.indentLevel = value;
			}
		}

		public TextDirectionType TextDirection
		{
			get
			{
				return this.textDirection;
			}
			set
			{
				this.textDirection = value;
			}
		}

		public BackgroundType Pattern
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
		/// The pattern's foreground colour, resolved through the workbook's palette and theme;
		/// empty while automatic.
		/// </summary>
		public Color ForegroundColor
		{
			get
			{
				return ToColor(this.foregroundColor, this.worksheets);
			}
			set
			{
				SetColor(this.foregroundColor, value);
			}
		}

		public Color BackgroundColor
		{
			get
			{
				return ToColor(this.backgroundColor, this.worksheets);
			}
			set
			{
				SetColor(this.backgroundColor, value);
			}
		}

		internal InternalColor ForeInternalColor
		{
			get
			{
				return this.foregroundColor;
			}
		}

		internal InternalColor BackgroundInternalColor
		{
			get
			{
				return this.backgroundColor;
			}
		}

		public bool IsLocked
		{
			get
			{
				return this.isLocked;
			}
			set
			{
				this.isLocked = value;
			}
		}

		public bool IsFormulaHidden
		{
			get
			{
				return this.isFormulaHidden;
			}
			set
			{
				this.isFormulaHidden = value;
			}
		}

		/// <summary>
		/// Takes every setting of source.
		/// </summary>
		public void Copy(Style source)
		{
			this.font.Copy(source.font);
			this.number = source.number;
			this.custom = source.custom;
			this.horizontalAlignment = source.horizontalAlignment;
			this.verticalAlignment = source.verticalAlignment;
			this.isTextWrapped = source.isTextWrapped;
			this.shrinkToFit = source.shrinkToFit;
			this.rotationAngle = source.rotationAngle;
			this.indentLevel = source.indentLevel;
			this.textDirection = source.textDirection;
			this.pattern = source.pattern;
			this.foregroundColor.CopyFrom(source.foregroundColor);
			this.backgroundColor.CopyFrom(source.backgroundColor);
			this.isLocked = source.isLocked;
			this.isFormulaHidden = source.isFormulaHidden;
		}

		/// <summary>
		/// An opaque colour, or Color.Empty for an automatic one.
		/// </summary>
		internal static Color ToColor(InternalColor color, WorksheetCollection worksheets)
		{
			Color resolved = color.ToDrawingColor(worksheets.Workbook);
			if (resolved.IsEmpty)
			{
				return resolved;
			}
			return Color.FromArgb(255, resolved);
		}

		/// <summary>
		/// Stores an RGB colour; Color.Empty makes it automatic.
		/// </summary>
		internal static void SetColor(InternalColor color, Color value)
		{
			color.ClearTints();
			if (value.IsEmpty)
			{
				color.SetColor(ColorType.Automatic, 0);
				return;
			}
			color.SetColor(ColorType.RGB, value.ToArgb() & 0xFFFFFF);
		}
	}
}
