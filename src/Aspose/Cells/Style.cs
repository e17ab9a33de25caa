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
		private Font font = new Font();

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

		private Color foregroundColor = Color.Empty;

		private Color backgroundColor = Color.Empty;

		private bool isLocked = true;

		private bool isFormulaHidden;

		internal Style()
		{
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

		public Color ForegroundColor
		{
			get
			{
				return this.foregroundColor;
			}
			set
			{
				this.foregroundColor = value;
			}
		}

		public Color BackgroundColor
		{
			get
			{
				return this.backgroundColor;
			}
			set
			{
				this.backgroundColor = value;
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
			this.foregroundColor = source.foregroundColor;
			this.backgroundColor = source.backgroundColor;
			this.isLocked = source.isLocked;
			this.isFormulaHidden = source.isFormulaHidden;
		}
	}
}
