using System;
using System.Collections;
using System.Runtime.InteropServices;
using Formulas;
using App.Formatting.Tokens;

namespace Aspose.Cells
{
	/// <summary>
	/// The worksheets of a workbook, in tab order.
	/// </summary>
	[ComVisible(true)]
	public class WorksheetCollection : CollectionBase
	{
		/// <summary>
		/// Class id of the root storage of an Excel 97-2003 workbook file.
		/// </summary>
		internal static readonly Guid rootStorageClassId = new Guid("00020820-0000-0000-C000-000000000046");

		private Workbook workbook;

		private Palette palette;

		/// <summary>
		/// The texts of the workbook's string cells, each kept once with its reference count.
		/// </summary>
		internal SharedStringTable sharedStrings = new SharedStringTable();

		/// <summary>
		/// The workbooks formulas refer to, by book index; entry 0 is this workbook.
		/// </summary>
		private SheetLinkList externalLinks;

		/// <summary>
		/// The workbook's fonts; entry 0 is the default font. Font indexes as records give them
		/// skip 4, so index 5 is entry 4.
		/// </summary>
		private ArrayList fonts;

		private FormulaManager formula;

		internal WorksheetCollection(Workbook workbook)
		{
			this.workbook = workbook;
		}

		public Worksheet this[int index]
		{
			get
			{
				return (Worksheet)this.InnerList[index];
			}
		}

		/// <summary>
		/// The sheet of that name, compared without case; null when there is none.
		/// </summary>
		public Worksheet this[string sheetName]
		{
			get
			{
				foreach (Worksheet sheet in this.InnerList)
				{
					if (string.Equals(sheet.Name, sheetName, StringComparison.OrdinalIgnoreCase))
					{
						return sheet;
					}
				}
				return null;
			}
		}

		internal Workbook Workbook
		{
			get
			{
				return this.workbook;
			}
		}

		/// <summary>
		/// Screen resolution that pixel sizes are taken at, across and down.
		/// </summary>
		private int dpi = 96;

		/// <summary>
		/// Width in pixels of the default font's widest digit; -1 until measured.
		/// </summary>
		private int digitWidth = -1;

		internal int GetDpi()
		{
			return this.dpi;
		}

		internal int GetVerticalDpi()
		{
			return this.dpi;
		}

		/// <summary>
		/// The widest of the digits 0 to 9 in the default font, in whole pixels at GetDpi()
		/// dpi, as the font installed for that name measures it: 7 for an 11-point Calibri or a
		/// 10-point Arial at 96 dpi. Column widths count in this unit.
		/// </summary>
		internal int GetMaxDigitWidth()
		{
			if (this.digitWidth < 0)
			{
				Font font = (Font)this.GetFonts()[0];
				System.Drawing.FontStyle style = (font.IsBold ? System.Drawing.FontStyle.Bold : System.Drawing.FontStyle.Regular) | (font.IsItalic ? System.Drawing.FontStyle.Italic : System.Drawing.FontStyle.Regular);
				float widest = 0f;
				using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(1, 1))
				{
					bitmap.SetResolution(this.dpi, this.dpi);
					using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap))
					using (System.Drawing.Font measured = new System.Drawing.Font(font.Name, (float)font.DoubleSize, style, System.Drawing.GraphicsUnit.Point))
					{
						for (char digit = '0'; digit <= '9'; digit++)
						{
							// Ten digits in a row give the advance without the side bearings.
							float width = graphics.MeasureString(new string(digit, 10), measured, int.MaxValue, System.Drawing.StringFormat.GenericTypographic).Width / 10f;
							if (width > widest)
							{
								widest = width;
							}
						}
					}
				}
				this.digitWidth = Math.Max(1, (int)Math.Round(widest));
			}
			return this.digitWidth;
		}

		/// <summary>
		/// Pixels a column adds to its characters: two of margin on each side, each a quarter of a
		/// digit rounded up, and one of gridline; 5 for a 7-pixel digit.
		/// </summary>
		internal int GetCellPadding()
		{
			return 2 * ((this.GetMaxDigitWidth() + 3) / 4) + 1;
		}

		/// <summary>
		/// The padding of GetCellPadding in 256ths of a digit width.
		/// </summary>
		internal int GetCellPaddingIn256ths()
		{
			return this.GetCellPadding() * 256 / this.GetMaxDigitWidth();
		}

		internal ArrayList GetFonts()
		{
			if (this.fonts == null)
			{
				this.fonts = new ArrayList();
				this.fonts.Add(new Font(this, null, false));
			}
			return this.fonts;
		}

		/// <summary>
		/// The font at a record font index (4 is skipped); an index past the end gives the
		/// default font.
		/// </summary>
		internal Font GetFont(int index)
		{
			ArrayList list = this.GetFonts();
			if (index > 4)
			{
				index--;
			}
			if (index < 0 || index >= list.Count)
			{
				return (Font)list[0];
			}
			return (Font)list[index];
		}

		/// <summary>
		/// The record font index of a font equal to font, adding a copy when there is none.
		/// </summary>
		internal int AddFont(Font font)
		{
			ArrayList list = this.GetFonts();
			int index = -1;
			for (int i = 0; i < list.Count; i++)
			{
				if (((Font)list[i]).IsSameAs(font))
				{
					index = i;
					break;
				}
			}
			if (index < 0)
			{
				Font copy = new Font(this, null, false);
				copy.Copy(font);
				index = list.Add(copy);
			}
			return index >= 4 ? index + 1 : index;
		}

		/// <summary>
		/// The default font that text of the sheet at sheetIndex takes.
		/// </summary>
		internal Font GetDefaultFont(int sheetIndex)
		{
			return (Font)this.GetFonts()[0];
		}

		internal Palette GetPalette()
		{
			if (this.palette == null)
			{
				this.palette = new Palette();
			}
			return this.palette;
		}

		/// <summary>
		/// Parses and writes the workbook's formulas and keeps the tables their tokens use.
		/// </summary>
		internal FormulaManager Formula
		{
			get
			{
				if (this.formula == null)
				{
					this.formula = new FormulaManager(this);
				}
				return this.formula;
			}
		}

		/// <summary>
		/// The range of the table (ListObject) named name; null when there is none. The sheets
		/// keep no tables, so no name finds one.
		/// </summary>
		internal Range GetTableRange(string name)
		{
			return null;
		}

		/// <summary>
		/// The sheet references of the formulas' tokens (EXTERNSHEET entries), by index.
		/// </summary>
		internal CompositeKey[] GetSheetKeys()
		{
			CompositeKey[] keys = new CompositeKey[this.Formula.Count];
			for (int i = 0; i < keys.Length; i++)
			{
				keys[i] = this.Formula.GetExternSheet(i);
			}
			return keys;
		}

		/// <summary>
		/// The workbook's defined names.
		/// </summary>
		public NameCollection Names
		{
			get
			{
				if (this.names == null)
				{
					this.names = new NameCollection(this);
				}
				return this.names;
			}
		}

		private NameCollection names;

		/// <summary>
		/// The block of cells a defined name refers to ("Rate", or "Sheet1!Rate" for a local name);
		/// null when there is no such name or it refers to no block of cells.
		/// </summary>
		public Range GetRangeByName(string rangeName)
		{
			Name name = this.Names[rangeName];
			return name == null ? null : name.GetRange();
		}

		/// <summary>
		/// The table of sheet references formula tokens number (see FormulaManager).
		/// </summary>
		internal FormulaManager GetFormulaManager()
		{
			return this.Formula;
		}

		/// <summary>
		/// The book number sheet references give this workbook.
		/// </summary>
		internal int GetSelfBookIndex()
		{
			return 0;
		}

		internal int IndexOf(Worksheet sheet)
		{
			return this.InnerList.IndexOf(sheet);
		}

		/// <summary>
		/// Adds a sheet named "Sheet" and the first free number, and returns its index.
		/// </summary>
		public int Add()
		{
			int number = this.Count + 1;
			while (this[("Sheet" + number)] != null)
			{
				number++;
			}
			return this.Add("Sheet" + number);
		}

		/// <summary>
		/// Adds a sheet of that name and returns its index; a name already in use is refused.
		/// </summary>
		public int Add(string sheetName)
		{
			if (this[sheetName] != null)
			{
				throw new CellsException(ExceptionType.InvalidData, "The same worksheet name already exists: " + sheetName);
			}
			Worksheet sheet = new Worksheet(this, sheetName);
			return this.InnerList.Add(sheet);
		}

		private Properties.BuiltInDocumentPropertyCollection builtInDocumentProperties;

		private Properties.CustomDocumentPropertyCollection customDocumentProperties;

		internal Properties.BuiltInDocumentPropertyCollection BuiltInDocumentProperties
		{
			get
			{
				if (this.builtInDocumentProperties == null)
				{
					this.builtInDocumentProperties = new Properties.BuiltInDocumentPropertyCollection();
				}
				return this.builtInDocumentProperties;
			}
		}

		internal Properties.CustomDocumentPropertyCollection CustomDocumentProperties
		{
			get
			{
				if (this.customDocumentProperties == null)
				{
					this.customDocumentProperties = new Properties.CustomDocumentPropertyCollection();
				}
				return this.customDocumentProperties;
			}
		}

		/// <summary>
		/// The workbooks formulas refer to, by book index: entry 0 is this workbook (an internal
		/// link), linked workbooks follow.
		/// </summary>
		internal SheetLinkList GetExternalLinks()
		{
			if (this.externalLinks == null)
			{
				SheetData self = new SheetData();
				self.Type = LinkEntryType.Item1;
				this.externalLinks = new SheetLinkList();
				this.externalLinks.Add(self);
			}
			return this.externalLinks;
		}

		/// <summary>
		/// Writes formula tokens and FormulaNode trees as text for the formula evaluator.
		/// </summary>
		internal App.Formatting.Tokens.EngineAdapter GetFormulaWriter()
		{
			if (this.formulaWriter == null)
			{
				this.formulaWriter = new App.Formatting.Tokens.EngineAdapter(this);
			}
			return this.formulaWriter;
		}

		private App.Formatting.Tokens.EngineAdapter formulaWriter;

		/// <summary>
		/// The workbooks formulas link to, for the evaluator; null while there is none.
		/// </summary>
		internal App.Formulas.ExternalLinkTable GetExternalLinkTable()
		{
			return this.GetExternalLinks().Count > 1 ? new App.Formulas.ExternalLinkTable(this.GetExternalLinks()) : null;
		}

		private int oleObjectCount;

		private CompoundFiles.CompoundFileReader linkStorage;

		private PictureStore pictures;

		/// <summary>
		/// The number of OLE objects numbered so far; each new one takes the next number.
		/// </summary>
		internal int GetOleObjectCount()
		{
			return this.oleObjectCount;
		}

		internal void SetOleObjectCount(int value)
		{
			this.oleObjectCount = value;
		}

		/// <summary>
		/// The storages of the workbook's OLE links (one "LNK" stream per linked object); null
		/// until a link is made.
		/// </summary>
		internal CompoundFiles.CompoundFileReader GetLinkStorage()
		{
			return this.linkStorage;
		}

		internal void SetLinkStorage(CompoundFiles.CompoundFileReader value)
		{
			this.linkStorage = value;
		}

		/// <summary>
		/// The pictures the drawing objects of the workbook show.
		/// </summary>
		internal PictureStore GetPictureStore()
		{
			if (this.pictures == null)
			{
				this.pictures = new PictureStore();
			}
			return this.pictures;
		}

		/// <summary>
		/// The index of the active sheet: the first, for the workbook keeps no window of its own.
		/// </summary>
		internal int ActiveSheetIndex
		{
			get
			{
				return 0;
			}
		}

		/// <summary>
		/// The index of the first sheet tab shown: the first, for the workbook keeps no window of
		/// its own.
		/// </summary>
		internal int FirstVisibleTab
		{
			get
			{
				return 0;
			}
		}
	}
}
