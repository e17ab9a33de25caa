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

		/// <summary>
		/// One bit per StyleModifyFlag set on the style (the font keeps its own).
		/// </summary>
		private int modified;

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
				this.SetModified(StyleModifyFlag.NumberFormat);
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
				this.SetModified(StyleModifyFlag.NumberFormat);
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
				this.SetModified(StyleModifyFlag.TextDirection);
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
				this.SetModified(StyleModifyFlag.TextDirection);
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
				this.SetModified(StyleModifyFlag.TextDirection);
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
				this.SetModified(StyleModifyFlag.TextDirection);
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
				this.SetModified(StyleModifyFlag.TextDirection);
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
				this.SetModified(StyleModifyFlag.TextDirection);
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
				this.SetModified(StyleModifyFlag.TextDirection);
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
				this.SetModified(StyleModifyFlag.Pattern);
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
				this.SetModified(StyleModifyFlag.ForegroundColor);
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
				this.SetModified(StyleModifyFlag.BackgroundColor);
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
				this.SetModified(StyleModifyFlag.Locked);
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
				this.SetModified(StyleModifyFlag.Locked);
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
			this.modified = source.modified;
		}

		/// <summary>
		/// Whether the setting was set on this style or, for a font setting, on its font.
		/// </summary>
		internal bool IsModified(StyleModifyFlag flag)
		{
			return (this.modified & (1 << (int)flag)) != 0 || this.font.IsModified(flag);
		}

		internal void SetModified(StyleModifyFlag flag)
		{
			this.modified |= 1 << (int)flag;
		}

		/// <summary>
		/// The palette index of the pattern's foreground colour; 64 where none matches.
		/// </summary>
		internal int GetForegroundColorIndex()
		{
			bool found;
			return this.foregroundColor.GetPaletteIndex(this.worksheets, 64, out found);
		}

		/// <summary>
		/// The palette index of the pattern's background colour; 65 where none matches.
		/// </summary>
		internal int GetBackgroundColorIndex()
		{
			bool found;
			return this.backgroundColor.GetPaletteIndex(this.worksheets, 65, out found);
		}

		/// <summary>
		/// The number format's id: the built-in index, or for a custom code the id the styles part
		/// gives it (164 on, in the order the workbook's styles first use each code; a code no
		/// style uses takes the next).
		/// </summary>
		internal int GetNumberFormatIndex()
		{
			if (this.custom == null)
			{
				return this.number;
			}
			System.Collections.ArrayList codes = this.worksheets.Workbook.GetStyles().GetCustomFormats();
			int index = codes.IndexOf(this.custom);
			return 164 + (index < 0 ? codes.Count : index);
		}

		/// <summary>
		/// The font; every style here has one.
		/// </summary>
		internal Font GetFontOrNull()
		{
			return this.font;
		}

		/// <summary>
		/// False: the model keeps no gradient fills.
		/// </summary>
		internal bool IsGradient
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Null: the model keeps no cell borders.
		/// </summary>
		internal App.Conditional.BorderSet GetBorders()
		{
			return null;
		}

		/// <summary>
		/// True: every style here is made by the user; the model keeps no built-in styles.
		/// </summary>
		internal bool IsCustomStyle()
		{
			return true;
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
