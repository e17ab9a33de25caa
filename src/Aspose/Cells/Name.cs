using System;
using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// A defined name: its text, the sheet it is local to (none for a workbook name) and the
	/// formula it refers to, kept as tokens. Names the library does not know, met in formulas
	/// (an unknown function, a name not yet defined), stand here too, with no formula.
	/// </summary>
	[ComVisible(true)]
	public class Name
	{
		private WorksheetCollection worksheets;

		private string text;

		private Worksheet sheet;

		private byte[] tokens;

		internal Name(WorksheetCollection worksheets, string text, Worksheet sheet)
		{
			this.worksheets = worksheets;
			this.text = text;
			this.sheet = sheet;
		}

		/// <summary>
		/// The name's text, without the sheet of a local name.
		/// </summary>
		public string Text
		{
			get
			{
				return this.text;
			}
		}

		/// <summary>
		/// The formula the name refers to, with its leading '=' (as "=Sheet1!$A$1"); null for none.
		/// A local name's formula is read on its own sheet.
		/// </summary>
		public string RefersTo
		{
			get
			{
				return this.tokens == null ? null : this.worksheets.Formula.GetFormula(this.tokens, 0, 0);
			}
			set
			{
				this.tokens = value == null || value.Trim() == "" ? null : this.worksheets.Formula.Parse(this.sheet == null ? -1 : this.sheet.Index, 0, 0, value, 0);
			}
		}

		/// <summary>
		/// The sheet the name is local to; null for a workbook name.
		/// </summary>
		internal Worksheet GetWorksheet()
		{
			return this.sheet;
		}

		/// <summary>
		/// The tokens of the name's formula; null for none.
		/// </summary>
		internal byte[] GetTokens()
		{
			return this.tokens;
		}

		/// <summary>
		/// When the whole formula is one reference with a sheet (tRef3d, tArea3d): the sheet
		/// reference index, first row, first column, last row and last column; else null. The
		/// relative parts of the reference count from row and column (references written
		/// without '$' are read from A1). The flag is kept for the callers' form.
		/// </summary>
		internal int[] GetCellArea(int row, int column, bool flag)
		{
			byte[] data = this.tokens;
			if (data == null || data[0] < 32 || !(data.Length == 7 && (data[0] & 0x1F) == 26 || data.Length == 11 && (data[0] & 0x1F) == 27))
			{
				return null;
			}
			int externSheet = BitConverter.ToUInt16(data, 1);
			if (data.Length == 7)
			{
				int refRow = Name.Shift(BitConverter.ToUInt16(data, 3), BitConverter.ToUInt16(data, 5), 0x8000, row);
				int refColumn = Name.Shift(BitConverter.ToUInt16(data, 5) & 0x3FFF, BitConverter.ToUInt16(data, 5), 0x4000, column);
				return new int[] { externSheet, refRow, refColumn, refRow, refColumn };
			}
			int columnWord1 = BitConverter.ToUInt16(data, 7);
			int columnWord2 = BitConverter.ToUInt16(data, 9);
			return new int[] { externSheet, Name.Shift(BitConverter.ToUInt16(data, 3), columnWord1, 0x8000, row), Name.Shift(columnWord1 & 0x3FFF, columnWord1, 0x4000, column), Name.Shift(BitConverter.ToUInt16(data, 5), columnWord2, 0x8000, row), Name.Shift(columnWord2 & 0x3FFF, columnWord2, 0x4000, column) };
		}

		private static int Shift(int value, int columnWord, int relativeBit, int offset)
		{
			return (columnWord & relativeBit) != 0 ? value + offset : value;
		}

		/// <summary>
		/// True when the name refers to a block of cells (see GetCellArea).
		/// </summary>
		internal bool RefersToCells()
		{
			return this.GetCellArea(0, 0, false) != null;
		}

		/// <summary>
		/// The block of cells of this workbook the name refers to; null when it refers to none,
		/// or to a sheet that is gone.
		/// </summary>
		internal Range GetRange()
		{
			int[] area = this.GetCellArea(0, 0, false);
			if (area == null || this.worksheets.Formula.GetExternSheetBook(area[0]) != this.worksheets.GetSelfBookIndex())
			{
				return null;
			}
			int sheetIndex = this.worksheets.Formula.GetExternSheetFirstSheet(area[0]);
			if (sheetIndex < 0 || sheetIndex >= this.worksheets.Count)
			{
				return null;
			}
			CellArea cellArea = new CellArea();
			cellArea.StartRow = area[1];
			cellArea.StartColumn = area[2];
			cellArea.EndRow = area[3];
			cellArea.EndColumn = area[4];
			return new Range(this.worksheets[sheetIndex], cellArea);
		}

		/// <summary>
		/// The built-in names, by their one-byte code.
		/// </summary>
		private static readonly string[] BuiltInNames = new string[] { "Consolidate_Area", "Auto_Open", "Auto_Close", "Extract", "Database", "Criteria", "Print_Area", "Print_Titles", "Recorder", "Data_Form", "Auto_Activate", "Auto_Deactivate", "Sheet_Title", "_FilterDatabase" };

		/// <summary>
		/// A built-in name (BuiltIn) when the text, compared without case, is one of the built-in
		/// names; else UserDefined.
		/// </summary>
		internal DefinedNameKind Type
		{
			get
			{
				return this.GetBuiltInIndex() < 255 ? DefinedNameKind.BuiltIn : DefinedNameKind.UserDefined;
			}
		}

		/// <summary>
		/// The code of a built-in name; 255 for another.
		/// </summary>
		internal byte GetBuiltInIndex()
		{
			for (int i = 0; i < Name.BuiltInNames.Length; i++)
			{
				if (string.Equals(Name.BuiltInNames[i], this.text, StringComparison.OrdinalIgnoreCase))
				{
					return (byte)i;
				}
			}
			return 255;
		}

		/// <summary>
		/// The 1-based index of the sheet the name is local to; 0 for a workbook name.
		/// </summary>
		internal int SheetIndex
		{
			get
			{
				return this.sheet == null ? 0 : this.sheet.Index + 1;
			}
		}

		/// <summary>
		/// The NAME record's option flags: 0x20 for a built-in name.
		/// </summary>
		internal short GetOptionFlags()
		{
			return (short)(this.Type == DefinedNameKind.BuiltIn ? 0x20 : 0);
		}

		/// <summary>
		/// The formula as the file keeps it: the length of its tokens, the tokens, then the values
		/// of array constants; null for none.
		/// </summary>
		internal byte[] GetParsedTokens()
		{
			return this.tokens == null ? null : CellWriting.WorkbookWriter.GetParsedFormula(this.tokens);
		}

		/// <summary>
		/// The name's keyboard shortcut: 0, for names keep none.
		/// </summary>
		internal byte GetKeyboardShortcut()
		{
			return 0;
		}

		/// <summary>
		/// The name's custom menu text; null, for names keep none.
		/// </summary>
		internal string GetCustomMenuText()
		{
			return null;
		}

		/// <summary>
		/// The name's description; null, for names keep none.
		/// </summary>
		internal string GetDescriptionText()
		{
			return null;
		}

		/// <summary>
		/// The name's help topic; null, for names keep none.
		/// </summary>
		internal string GetHelpTopic()
		{
			return null;
		}

		/// <summary>
		/// The name's status bar text; null, for names keep none.
		/// </summary>
		internal string GetStatusBarText()
		{
			return null;
		}

		private string comment;

		/// <summary>
		/// The name's comment; empty for none.
		/// </summary>
		internal string Comment
		{
			get
			{
				return this.comment ?? "";
			}
			set
			{
				this.comment = value;
			}
		}
	}
}
