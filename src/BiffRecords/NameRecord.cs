/*
 * Builds a record with code 361 whose extra bytes hold the expression's name, sized at four bytes
 * plus two per character.
 */
using PivotTableWriting;
using App.Formatting.Tokens;

namespace BiffRecords
{
	internal class NameRecord : BinaryRecord
	{
		internal NameRecord(FormulaExpression expression)
		{
			Code = 361;
			int length = expression.Name.Length;
			ExtraBytes = new byte[4 + length * 2];
			RecordHelpers.WriteString(ExtraBytes, 0, expression.Name);
		}
	}
}
