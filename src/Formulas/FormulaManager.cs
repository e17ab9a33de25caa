using System;
using System.Collections;
using Aspose.Cells;
using App.Formatting.Tokens;

namespace Formulas
{
	/// <summary>
	/// A workbook's formula text and token work, reached as WorksheetCollection.Formula: parses
	/// text into BIFF8 tokens, writes tokens back as text, and keeps the two tables the tokens
	/// point into: the sheet references (first and last sheet of a tRef3d/tArea3d, as the
	/// EXTERNSHEET record lists them); the names that tName tokens number from 1 are the
	/// workbook's Names.
	/// </summary>
	internal class FormulaManager
	{
		internal static readonly string[] ErrorNames = new string[] { "#NULL!", "#DIV/0!", "#VALUE!", "#REF!", "#NAME?", "#NUM!", "#N/A" };

		private static readonly byte[] ErrorCodes = new byte[] { 0, 7, 15, 23, 29, 36, 42 };

		private WorksheetCollection worksheets;

		private ArrayList externSheets = new ArrayList();

		internal FormulaManager(WorksheetCollection worksheets)
		{
			this.worksheets = worksheets;
		}

		/// <summary>
		/// Parses formula text, with or without its leading '=', into tokens; a name takes the one
		/// local to the sheet at sheetIndex first. The row and column of the cell are not needed
		/// for A1-style text; options is kept for the callers' form.
		/// </summary>
		internal byte[] Parse(int sheetIndex, int row, int column, string text, int options)
		{
			return new FormulaTextParser(this, sheetIndex).Parse(text);
		}

		/// <summary>
		/// The formula text of tokens owned by the cell at row and column, with a leading '='.
		/// </summary>
		internal string GetFormula(byte[] tokens, int row, int column)
		{
			return "=" + new FormulaTextWriter(this).Write(tokens, row, column);
		}

		/// <summary>
		/// The FormulaNode tree of a cell's formula, for the legacy evaluator; null when the cell
		/// holds no formula.
		/// </summary>
		internal FormulaNode method_11(Cell cell)
		{
			byte[] tokens = cell.GetFormulaTokens();
			if (tokens == null)
			{
				return null;
			}
			return new FormulaNodeBuilder(this, this.worksheets).Build(tokens);
		}

		/// <summary>
		/// The FormulaNode tree of a defined name's formula; null when it has none. The name's
		/// references are read as written, so the cell is kept for the callers' form.
		/// </summary>
		internal FormulaNode GetNameTree(Name name, Cell cell)
		{
			byte[] tokens = name.GetTokens();
			if (tokens == null)
			{
				return null;
			}
			return new FormulaNodeBuilder(this, this.worksheets).Build(tokens);
		}

		/// <summary>
		/// True when the formula is a tExp (1) or tTbl (2) token, the form the cells of an array or
		/// shared formula and of a data table keep.
		/// </summary>
		internal bool HasToken(int token, byte[] tokens)
		{
			return tokens != null && tokens.Length >= 5 && tokens[0] == token;
		}

		/// <summary>
		/// The cell a tExp or tTbl token points at: the header holding the formula body.
		/// </summary>
		internal void GetReference(byte[] tokens, out int row, out int column)
		{
			row = BitConverter.ToUInt16(tokens, 1);
			column = BitConverter.ToUInt16(tokens, 3);
		}

		/// <summary>
		/// The tExp token kept by each cell of an array formula whose header is at row, column.
		/// </summary>
		internal static byte[] CreateReference(int row, int column)
		{
			return new byte[] { 1, (byte)row, (byte)(row >> 8), (byte)column, (byte)(column >> 8) };
		}

		internal int SheetCount
		{
			get
			{
				return this.worksheets.Count;
			}
		}

		internal int GetSheetIndex(string name)
		{
			Worksheet sheet = this.worksheets[name];
			return sheet == null ? -1 : sheet.Index;
		}

		internal string GetSheetName(int index)
		{
			return this.worksheets[index].Name;
		}

		/// <summary>
		/// The index of the sheet reference from first to last sheet of this workbook (book 0),
		/// added when it is new.
		/// </summary>
		internal int GetExternSheetIndex(int firstSheet, int lastSheet)
		{
			for (int i = 0; i < this.externSheets.Count; i++)
			{
				CompositeKey key = (CompositeKey)this.externSheets[i];
				if (key.Major == 0 && key.Minor == firstSheet && key.Revision == lastSheet)
				{
					return i;
				}
			}
			return this.externSheets.Add(new CompositeKey(0, (ushort)firstSheet, (ushort)lastSheet));
		}

		/// <summary>
		/// The index of the sheet reference from first to last sheet of book (a link's index;
		/// 0 is this workbook), added when it is new and add is true; -1 when it is new and add
		/// is false.
		/// </summary>
		internal int method_11(int book, int firstSheet, int lastSheet, bool add)
		{
			for (int i = 0; i < this.externSheets.Count; i++)
			{
				CompositeKey key = (CompositeKey)this.externSheets[i];
				if (key.Major == book && key.Minor == firstSheet && key.Revision == lastSheet)
				{
					return i;
				}
			}
			if (!add)
			{
				return -1;
			}
			return this.externSheets.Add(new CompositeKey((ushort)book, (ushort)firstSheet, (ushort)lastSheet));
		}

		/// <summary>
		/// The index of the sheet reference to a sheet of a linked workbook, named by its link
		/// number ("1" in [1]Sheet1!A1) or its file name, added when it is new; -1 when no link
		/// to a workbook holds that sheet.
		/// </summary>
		internal int GetExternSheetIndex(string book, string sheet)
		{
			SheetLinkList links = this.worksheets.GetExternalLinks();
			int index;
			if (!int.TryParse(book, out index))
			{
				index = links.FindIndex(link => link.GetFileName() != null && string.Equals(System.IO.Path.GetFileName(link.GetFileName()), book, StringComparison.OrdinalIgnoreCase));
			}
			if (index < 1 || index >= links.Count || links[index].Type != LinkEntryType.Item0 || links[index].GetSheetNames() == null)
			{
				return -1;
			}
			int sheetIndex = Array.FindIndex(links[index].GetSheetNames(), name => string.Equals(name, sheet, StringComparison.OrdinalIgnoreCase));
			return sheetIndex < 0 ? -1 : this.method_11(index, sheetIndex, sheetIndex, true);
		}

		/// <summary>
		/// The sheet names of the workbook linked at book; null when there is none.
		/// </summary>
		internal string[] GetLinkSheetNames(int book)
		{
			SheetLinkList links = this.worksheets.GetExternalLinks();
			return book < links.Count ? links[book].GetSheetNames() : null;
		}

		/// <summary>
		/// The number of sheet references (EXTERNSHEET entries).
		/// </summary>
		internal int Count
		{
			get
			{
				return this.externSheets.Count;
			}
		}

		/// <summary>
		/// The book of sheet reference index: 0 is this workbook; -1 for no such reference.
		/// </summary>
		internal int GetExternSheetBook(int index)
		{
			CompositeKey key = this.GetExternSheet(index);
			return key == null ? -1 : key.Major;
		}

		/// <summary>
		/// The first sheet of sheet reference index; -1 for no such reference.
		/// </summary>
		internal int GetExternSheetFirstSheet(int index)
		{
			CompositeKey key = this.GetExternSheet(index);
			return key == null ? -1 : key.Minor;
		}

		internal CompositeKey GetExternSheet(int index)
		{
			if (index < 0 || index >= this.externSheets.Count)
			{
				return null;
			}
			return (CompositeKey)this.externSheets[index];
		}

		/// <summary>
		/// The zero-based index in Names of a name, compared without case: the one local to the
		/// sheet at sheetIndex, else the workbook's, added when there is none (defined names and
		/// the names of functions the library does not know).
		/// </summary>
		internal int GetNameIndex(int sheetIndex, string name)
		{
			int[] found = this.worksheets.Names.FindNameIndexes(sheetIndex, name, false, false);
			if (found[1] >= 0)
			{
				return found[1];
			}
			return found[0] >= 0 ? found[0] : this.worksheets.Names.Add(name);
		}

		internal string GetNameText(int index)
		{
			if (index < 0 || index >= this.worksheets.Names.Count)
			{
				return "#NAME?";
			}
			return this.worksheets.Names[index].Text;
		}

		/// <summary>
		/// The bytes one token takes, with the values that follow a tArray token and the jump
		/// table of a tAttrChoose.
		/// </summary>
		internal static int GetTokenLength(byte[] tokens, int position)
		{
			byte token = tokens[position];
			if (token >= 3 && token <= 22)
			{
				return 1;
			}
			switch (token)
			{
			case 1:
			case 2:
				return 5;
			case 23:
				return 3 + tokens[position + 1] * ((tokens[position + 2] & 1) != 0 ? 2 : 1);
			case 24:
				return tokens[position + 1] == 25 ? 14 : 6;
			case 25:
				return (tokens[position + 1] & 4) != 0 ? 6 + 2 * BitConverter.ToUInt16(tokens, position + 2) : 4;
			case 28:
			case 29:
				return 2;
			case 30:
				return 3;
			case 31:
				return 9;
			}
			switch (token < 32 ? -1 : token & 0x9F)
			{
			case 0:
			{
				int count = (tokens[position + 8] + 1) * (BitConverter.ToUInt16(tokens, position + 9) + 1);
				int offset = position + 11;
				for (int i = 0; i < count; i++)
				{
					offset += tokens[offset] == 2 ? 4 + BitConverter.ToUInt16(tokens, offset + 1) * ((tokens[offset + 3] & 1) != 0 ? 2 : 1) : 9;
				}
				return offset - position;
			}
			case 1:
			case 9:
			case 14:
			case 15:
				return 3;
			case 2:
				return 4;
			case 3:
			case 4:
			case 10:
			case 12:
				return 5;
			case 5:
			case 11:
			case 13:
				return 9;
			case 6:
			case 7:
			case 8:
			case 25:
			case 26:
			case 28:
				return 7;
			case 27:
			case 29:
				return 11;
			}
			throw new CellsException(ExceptionType.Formula, "Invalid formula: unknown token " + token);
		}

		/// <summary>
		/// A copy of tokens another workbook's manager made, pointing into this workbook's tables:
		/// a sheet reference goes to the sheets of the same names here, or to the deleted sheet
		/// (65535) when this workbook has none of that name, and a name to the name of the same
		/// text.
		/// </summary>
		internal byte[] CopyTokens(FormulaManager source, byte[] tokens)
		{
			if (tokens == null)
			{
				return null;
			}
			byte[] copy = (byte[])tokens.Clone();
			if (source == this)
			{
				return copy;
			}
			int position = 0;
			while (position < copy.Length)
			{
				byte token = copy[position];
				int kind = token >= 32 ? token & 0x1F : -1;
				if (kind == 3)
				{
					this.WriteUInt16(copy, position + 1, this.GetNameIndex(-1, source.GetNameText(BitConverter.ToUInt16(copy, position + 1) - 1)) + 1);
				}
				else if (kind == 25 || kind == 26 || kind == 27 || kind == 28 || kind == 29)
				{
					CompositeKey key = source.GetExternSheet(BitConverter.ToUInt16(copy, position + 1));
					int first = key == null || key.Minor >= source.SheetCount ? -1 : this.GetSheetIndex(source.GetSheetName(key.Minor));
					int last = key == null || key.Revision >= source.SheetCount ? -1 : this.GetSheetIndex(source.GetSheetName(key.Revision));
					this.WriteUInt16(copy, position + 1, this.GetExternSheetIndex(first < 0 ? 65535 : first, last < 0 ? 65535 : last));
					if (kind == 25)
					{
						this.WriteUInt16(copy, position + 3, this.GetNameIndex(-1, source.GetNameText(BitConverter.ToUInt16(copy, position + 3) - 1)) + 1);
					}
				}
				position += FormulaManager.GetTokenLength(copy, position);
			}
			return copy;
		}

		private void WriteUInt16(byte[] data, int offset, int value)
		{
			data[offset] = (byte)value;
			data[offset + 1] = (byte)(value >> 8);
		}

		internal static byte GetErrorCode(string name)
		{
			return FormulaManager.ErrorCodes[Array.IndexOf(FormulaManager.ErrorNames, name)];
		}

		internal static string GetErrorName(byte code)
		{
			int index = Array.IndexOf(FormulaManager.ErrorCodes, code);
			return index < 0 ? "#N/A" : FormulaManager.ErrorNames[index];
		}

		/// <summary>
		/// BIFF8 column word: the column in the low bits, bit 14 set for a relative column and bit
		/// 15 for a relative row.
		/// </summary>
		internal static int PackColumn(int column, bool rowAbsolute, bool columnAbsolute)
		{
			int word = column;
			if (!columnAbsolute)
			{
				word |= 0x4000;
			}
			if (!rowAbsolute)
			{
				word |= 0x8000;
			}
			return word;
		}
	}
}
