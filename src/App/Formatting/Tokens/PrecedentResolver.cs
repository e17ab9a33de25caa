using System;
using System.Collections;
using Aspose.Cells;
using Formulas;

namespace App.Formatting.Tokens
{
	/// <summary>
	/// Reads the cells and areas that formula tokens refer to.
	/// </summary>
	internal class PrecedentResolver
	{
		/// <summary>
		/// Adds to areas each reference token from start to end (the position of the last token's
		/// first byte or later): a cell or area of the sheet named sheetName, or of the sheet a 3-D
		/// reference names. A 3-D reference to a deleted sheet adds nothing. The cell's row and
		/// column, its Cells and the two last arguments are kept for the callers' form: the
		/// tokens hold absolute positions.
		/// </summary>
		internal static void GetPrecedents(byte[] tokens, int start, int end, int row, int column, WorksheetCollection sheets, Cells cells, ReferredAreaCollection areas, bool flag, object data, string sheetName)
		{
			int position = start;
			while (position <= end && position < tokens.Length)
			{
				byte token = tokens[position];
				int kind = token >= 32 ? token & 0x1F : -1;
				int offset = position + 1;
				string name = sheetName;
				if (kind == 26 || kind == 27)
				{
					int sheetIndex = sheets.Formula.GetExternSheetFirstSheet(BitConverter.ToUInt16(tokens, offset));
					name = sheetIndex >= 0 && sheetIndex < sheets.Count ? sheets[sheetIndex].Name : null;
					offset += 2;
				}
				if (name != null && (kind == 4 || kind == 26))
				{
					int cellRow = BitConverter.ToUInt16(tokens, offset);
					int cellColumn = BitConverter.ToUInt16(tokens, offset + 2) & 0x3FFF;
					areas.Add(new ReferredArea(false, null, name, cellRow, cellColumn, cellRow, cellColumn));
				}
				else if (name != null && (kind == 5 || kind == 27))
				{
					int startRow = BitConverter.ToUInt16(tokens, offset);
					int endRow = BitConverter.ToUInt16(tokens, offset + 2);
					int startColumn = BitConverter.ToUInt16(tokens, offset + 4) & 0x3FFF;
					int endColumn = BitConverter.ToUInt16(tokens, offset + 6) & 0x3FFF;
					areas.Add(new ReferredArea(false, null, name, startRow, startColumn, endRow, endColumn));
				}
				position += FormulaManager.GetTokenLength(tokens, position);
			}
		}

		/// <summary>
		/// Whether a cell or area token from start to end (-1 for the whole stream) covers a cell
		/// whose key (CellFormula.MakeKey of its row and column) is in precedents. A defined
		/// name's tokens are searched too, once each: visited keeps the names' indexes. A 3-D
		/// reference to a deleted sheet covers nothing.
		/// </summary>
		internal static bool ContainsPrecedent(byte[] tokens, int start, int end, WorksheetCollection sheets, Hashtable precedents, Hashtable visited)
		{
			int position = start < 0 ? 0 : start;
			while ((end < 0 || position <= end) && position < tokens.Length)
			{
				byte token = tokens[position];
				int kind = token >= 32 ? token & 0x1F : -1;
				int offset = position + 1;
				bool deleted = false;
				if (kind == 26 || kind == 27)
				{
					int sheetIndex = sheets.Formula.GetExternSheetFirstSheet(BitConverter.ToUInt16(tokens, offset));
					deleted = sheetIndex < 0 || sheetIndex >= sheets.Count;
					offset += 2;
				}
				if (!deleted && (kind == 4 || kind == 26))
				{
					int row = BitConverter.ToUInt16(tokens, offset);
					if (precedents.ContainsKey(CellFormula.MakeKey(row, BitConverter.ToUInt16(tokens, offset + 2) & 0x3FFF)))
					{
						return true;
					}
				}
				else if (!deleted && (kind == 5 || kind == 27))
				{
					int startRow = BitConverter.ToUInt16(tokens, offset);
					int endRow = BitConverter.ToUInt16(tokens, offset + 2);
					int startColumn = BitConverter.ToUInt16(tokens, offset + 4) & 0x3FFF;
					int endColumn = BitConverter.ToUInt16(tokens, offset + 6) & 0x3FFF;
					foreach (long key in precedents.Keys)
					{
						int row = CellFormula.GetKeyRow(key);
						int column = (int)key;
						if (row >= startRow && row <= endRow && column >= startColumn && column <= endColumn)
						{
							return true;
						}
					}
				}
				else if (kind == 3)
				{
					int index = BitConverter.ToUInt16(tokens, offset) - 1;
					if (index >= 0 && index < sheets.Names.Count && !visited.ContainsKey(index))
					{
						visited[index] = true;
						byte[] body = sheets.Names[index].GetTokens();
						if (body != null && ContainsPrecedent(body, -1, -1, sheets, precedents, visited))
						{
							return true;
						}
					}
				}
				position += FormulaManager.GetTokenLength(tokens, position);
			}
			return false;
		}

		/// <summary>
		/// Points the 3-D references from start to end (-1 for the whole stream) at other sheets
		/// of sheets: map gives a sheet index for a sheet index; sheets not in map stay.
		/// </summary>
		internal static void UpdateReferences(byte[] tokens, int start, int end, Hashtable map, WorksheetCollection sheets)
		{
			int position = start < 0 ? 0 : start;
			while ((end < 0 || position <= end) && position < tokens.Length)
			{
				byte token = tokens[position];
				int kind = token >= 32 ? token & 0x1F : -1;
				if (kind == 26 || kind == 27 || kind == 28 || kind == 29)
				{
					CompositeKey key = sheets.Formula.GetExternSheet(BitConverter.ToUInt16(tokens, position + 1));
					if (key != null && key.Major == 0 && (map.ContainsKey((int)key.Minor) || map.ContainsKey((int)key.Revision)))
					{
						int first = map.ContainsKey((int)key.Minor) ? (int)map[(int)key.Minor] : key.Minor;
						int last = map.ContainsKey((int)key.Revision) ? (int)map[(int)key.Revision] : key.Revision;
						int index = sheets.Formula.GetExternSheetIndex(first, last);
						tokens[position + 1] = (byte)index;
						tokens[position + 2] = (byte)(index >> 8);
					}
				}
				position += FormulaManager.GetTokenLength(tokens, position);
			}
		}
	}
}
