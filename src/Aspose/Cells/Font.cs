using System.Drawing;
using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// The font of a style: name, size, weight, slant, effects and colour.
	/// </summary>
	[ComVisible(true)]
	public class Font
	{
		private string name = "Calibri";

		private double size = 11;

		private bool isBold;

		private bool isItalic;

		private bool isStrikeout;

		private bool isSuperscript;

		private bool isSubscript;

		private double scriptOffset;

		private TextCapsType capsType;

		private bool isNormalizeHeights;

		private InternalColor color = new InternalColor(false);

		private FontUnderlineType underline;

		private int modified;

		private WorksheetCollection worksheets;

		/// <summary>
		/// The font of style, or of no style (null) as in a rich-text run.
		/// </summary>
		internal Font(WorksheetCollection worksheets, Style style, bool isLocked)
		{
			this.worksheets = worksheets;
		}

		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
				this.MarkModified(StyleModifyFlag.FontName);
			}
		}

		/// <summary>
		/// Size in points.
		/// </summary>
		public int Size
		{
			get
			{
				return (int)this.size;
			}
			set
			{
				this.size = value;
				this.MarkModified(StyleModifyFlag.FontSize);
			}
		}

		/// <summary>
		/// Size in points, with halves.
		/// </summary>
		public double DoubleSize
		{
			get
			{
				return this.size;
			}
			set
			{
				this.size = value;
				this.MarkModified(StyleModifyFlag.FontSize);
			}
		}

		public bool IsBold
		{
			get
			{
				return this.isBold;
			}
			set
			{
				this.isBold = value;
				this.MarkModified(StyleModifyFlag.FontWeight);
			}
		}

		public bool IsItalic
		{
			get
			{
				return this.isItalic;
			}
			set
			{
				this.isItalic = value;
				this.MarkModified(StyleModifyFlag.FontItalic);
			}
		}

		public bool IsStrikeout
		{
			get
			{
				return this.isStrikeout;
			}
			set
			{
				this.isStrikeout = value;
				this.MarkModified(StyleModifyFlag.FontStrike);
			}
		}

		/// <summary>
		/// How far a superscript or subscript is raised or lowered, in percent of the size.
		/// </summary>
		public double ScriptOffset
		{
			get
			{
				return this.scriptOffset;
			}
			set
			{
				this.scriptOffset = value;
			}
		}

		public TextCapsType CapsType
		{
			get
			{
				return this.capsType;
			}
			set
			{
				this.capsType = value;
			}
		}

		/// <summary>
		/// Whether upper and lower case letters are drawn at one height.
		/// </summary>
		public bool IsNormalizeHeights
		{
			get
			{
				return this.isNormalizeHeights;
			}
			set
			{
				this.isNormalizeHeights = value;
			}
		}

		/// <summary>
		/// Superscript and subscript exclude each other: setting one clears the other.
		/// </summary>
		public bool IsSuperscript
		{
			get
			{
				return this.isSuperscript;
			}
			set
			{
				this.isSuperscript = value;
				this.MarkModified(StyleModifyFlag.FontScript);
				if (value)
				{
					this.isSubscript = false;
				}
			}
		}

		public bool IsSubscript
		{
			get
			{
				return this.isSubscript;
			}
			set
			{
				this.isSubscript = value;
				this.MarkModified(StyleModifyFlag.FontScript);
				if (value)
				{
					this.isSuperscript = false;
				}
			}
		}

		/// <summary>
		/// The font colour, resolved through the workbook's palette and theme; empty while
		/// automatic.
		/// </summary>
		public Color Color
		{
			get
			{
				return Style.ToColor(this.color, this.worksheets);
			}
			set
			{
				Style.SetColor(this.color, value);
				this.MarkModified(StyleModifyFlag.FontColor);
			}
		}

		public FontUnderlineType Underline
		{
			get
			{
				return this.underline;
			}
			set
			{
				this.underline = value;
				this.MarkModified(StyleModifyFlag.FontUnderline);
			}
		}

		/// <summary>
		/// The font colour as stored: automatic, RGB, theme (with tint) or palette index.
		/// </summary>
		internal InternalColor InternalColor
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

		/// <summary>
		/// Same name, size, weight, slant, effects and colour.
		/// </summary>
		internal bool IsSameAs(Font other)
		{
			return this.name == other.name && this.size == other.size && this.isBold == other.isBold && this.isItalic == other.isItalic && this.isStrikeout == other.isStrikeout && this.isSuperscript == other.isSuperscript && this.isSubscript == other.isSubscript && this.color.IsEqualTo(other.color);
		}

		internal void Copy(Font source)
		{
			this.name = source.name;
			this.size = source.size;
			this.isBold = source.isBold;
			this.isItalic = source.isItalic;
			this.isStrikeout = source.isStrikeout;
			this.isSuperscript = source.isSuperscript;
			this.isSubscript = source.isSubscript;
			this.scriptOffset = source.scriptOffset;
			this.capsType = source.capsType;
			this.isNormalizeHeights = source.isNormalizeHeights;
			this.underline = source.underline;
			this.color.CopyFrom(source.color);
			this.modified = source.modified;
		}

		/// <summary>
		/// Whether the setting was set on this font; Font, when any was.
		/// </summary>
		internal bool IsModified(StyleModifyFlag flag)
		{
			return (this.modified & (1 << (int)flag)) != 0;
		}

		/// <summary>
		/// Marks the setting, and the font, as set.
		/// </summary>
		internal void MarkModified(StyleModifyFlag flag)
		{
			this.modified |= 1 << (int)flag | 1 << (int)StyleModifyFlag.Font;
		}

		/// <summary>
		/// The palette index of the colour; 0x7FFF, the automatic font colour, where none matches.
		/// </summary>
		internal int ColorIndex
		{
			get
			{
				bool found;
				return this.color.GetPaletteIndex(this.worksheets, 0x7FFF, out found);
			}
		}

		/// <summary>
		/// The font scheme (major or minor theme font): null, the model keeps none.
		/// </summary>
		internal string GetSchemeType()
		{
			return null;
		}

		/// <summary>
		/// The record index of this font in the workbook's font table, added there when missing.
		/// </summary>
		internal int GetFontIndex()
		{
			return this.worksheets.AddFont(this);
		}

		/// <summary>
		/// The sheets of the workbook the font belongs to.
		/// </summary>
		internal WorksheetCollection Sheets
		{
			get
			{
				return this.worksheets;
			}
		}

		/// <summary>
		/// Size in twips (1/20 point).
		/// </summary>
		internal int GetSizeInTwips()
		{
			return (int)System.Math.Round(this.size * 20);
		}

		/// <summary>
		/// 700 for bold, else 400.
		/// </summary>
		internal int Weight
		{
			get
			{
				return this.isBold ? 700 : 400;
			}
		}

		/// <summary>
		/// 1 for superscript, 2 for subscript, 0 for neither.
		/// </summary>
		internal ushort GetScriptKind()
		{
			return (ushort)(this.isSuperscript ? 1 : (this.isSubscript ? 2 : 0));
		}

		/// <summary>
		/// The font family: 0, not given, for fonts keep none.
		/// </summary>
		internal byte GetFamily()
		{
			return 0;
		}

		/// <summary>
		/// The character set: 0 (ANSI), for fonts keep none of their own.
		/// </summary>
		internal int Charset
		{
			get
			{
				return 0;
			}
		}
	}
}
