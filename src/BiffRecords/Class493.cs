using System;
using System.Collections;
using Aspose.Cells;
using App.Layout;
using App.Formatting.Tokens;
using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// An array formula (426): the area it covers, its flags and its tokens.
	/// </summary>
	internal class Class493 : BinaryRecord
	{
		internal Class493(FormulaInfo formula)
		{
			this.Code = 426;
			byte[] tokens = FormulaTokenConverter.ToBinaryForm(formula.Formula) ?? new byte[0];
			this.ExtraBytes = new byte[16 + 1 + 8 + tokens.Length];
			RecordHelpers.WriteCellArea(formula.CellArea, this.ExtraBytes, 0);
			Array.Copy(BitConverter.GetBytes(tokens.Length), 0, this.ExtraBytes, 17, 4);
			Array.Copy(tokens, 0, this.ExtraBytes, 21, tokens.Length);
		}
	}
}
