using System;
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
					int sheetIndex = sheets.Formula.method_13(BitConverter.ToUInt16(tokens, offset));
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
	}
}
