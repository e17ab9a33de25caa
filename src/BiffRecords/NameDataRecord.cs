/*
 * Wraps a named expression's data bytes in a record by copying them into a new array of the same
 * length.
 */
using System;
using Aspose.Cells;
using App.Formatting.Tokens;
using App.Records;
using PivotTableWriting;

namespace BiffRecords
{
	internal class NameDataRecord : BinaryRecord
	{
		internal NameDataRecord(FormulaExpression expression)
		{
			this.Code = 585;
			if (expression.GetData() != null)
			{
				int num = expression.GetData().Length;
				this.ExtraBytes = new byte[num];
				Array.Copy(expression.GetData(), 0, this.ExtraBytes, 0, num);
				return;
			}
			// Null data gives an empty payload rather than a null one.
			this.ExtraBytes = new byte[0];
		}
	}
}
