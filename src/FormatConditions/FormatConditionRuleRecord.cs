using System;
using Aspose.Cells;

namespace FormatConditions
{
	/// <summary>
	/// The header before a threshold in the extended (2010) rule records: flags saying whether a
	/// formula follows, then the formula (token length, tokens, extra data length).
	/// </summary>
	internal class FormatConditionRuleRecord
	{
		private byte[] formula;

		internal FormatConditionRuleRecord(ConditionalFormattingValue value)
		{
			if (value.IsFormula)
			{
				this.formula = value.GetFormulaData();
			}
		}

		internal int GetSize()
		{
			return 4 + ((this.formula == null) ? 0 : this.formula.Length);
		}

		/// <summary>
		/// Writes the header at offset and returns the offset after it.
		/// </summary>
		internal int Write(byte[] data, int offset)
		{
			if (this.formula == null)
			{
				return offset + 4;
			}
			data[offset] = 4;
			Array.Copy(this.formula, 0, data, offset + 4, this.formula.Length);
			return offset + 4 + this.formula.Length;
		}
	}
}
