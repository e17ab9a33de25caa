/*
 * Builds a record that carries only an expression's name as a string.
 */
using Aspose.Cells;
using App.Formatting.Tokens;
using App.Records;
using PivotTableWriting;

namespace BiffRecords
{
	internal class NameRecord2 : BinaryRecord
	{
		internal NameRecord2(FormulaExpression expression)
		{
			this.Code = 577;
			string name = expression.Name;
			// The buffer holds four bytes plus two per character, so a 5-character name takes 14
			// bytes.
			this.ExtraBytes = new byte[name.Length * 2 + 4];
			RecordHelpers.WriteString(this.ExtraBytes, 0, name);
		}
	}
}
