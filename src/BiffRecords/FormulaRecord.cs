/*
 * Builds a record holding one formula's cell area followed by its raw formula bytes.
 */
using System;
using App.Formatting.Tokens;
using App.Records;
using PivotTableWriting;

namespace BiffRecords
{
	internal class FormulaRecord : BinaryRecord
	{
		internal FormulaRecord(FormulaInfo formula)
		{
			this.Code = 426;
			int num = formula.Formula.Length;
			// The formula bytes start at offset 17, after the area written from offset 0, so a
			// 5-byte formula gives 22 bytes.
			this.ExtraBytes = new byte[17 + num];
			RecordHelpers.WriteCellArea(formula.CellArea, this.ExtraBytes, 0);
			Array.Copy(formula.Formula, 0, this.ExtraBytes, 17, num);
		}
	}
}
