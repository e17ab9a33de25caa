using System;
using System.Collections;
using Aspose.Cells;
using App.Layout;
using App.Formatting.Tokens;
using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// A shared formula (427): the area it covers and its tokens.
	/// </summary>
	internal class SharedFormulaRecord : BinaryRecord
	{
		internal SharedFormulaRecord(FormulaInfo formula)
		{
			this.Code = 427;
			byte[] tokens = FormulaTokenConverter.ToBinaryForm(formula.Formula) ?? new byte[0];
			this.ExtraBytes = new byte[16 + 8 + tokens.Length];
			RecordHelpers.WriteCellArea(formula.CellArea, this.ExtraBytes, 0);
			Array.Copy(BitConverter.GetBytes(tokens.Length), 0, this.ExtraBytes, 16, 4);
			Array.Copy(tokens, 0, this.ExtraBytes, 20, tokens.Length);
		}
	}
}
