using System;
using System.Collections;
using Aspose.Cells;
using App.Layout;
using PivotTableWriting;
using App.Formatting.Tokens;

namespace BiffRecords
{
	/// <summary>
	/// A formula cell (8 text, 9 number, 10 boolean, 11 error result): the cached result, flags and the formula tokens in the binary form.
	/// </summary>
	internal class FormulaCellRecord : BinaryRecord
	{
		internal FormulaCellRecord()
		{
			this.Code = 9;
		}

		internal void SetData(Cell cell, Hashtable styles)
		{
			CellFormula formula = cell.cellValue.Value as CellFormula;
			CellValueType2 type = (formula == null) ? CellValueType2.Number : formula.ValueType;
			object value = (formula == null) ? null : formula.Value;
			byte[] tokens = cell.GetFormulaTokens();
			if (tokens == null && formula != null)
			{
				tokens = formula.Formula;
			}
			tokens = FormulaTokenConverter.ToBinaryForm(tokens);
			byte[] result;
			switch (type)
			{
			case CellValueType2.String:
			{
				string text = (value is TextValue) ? ((TextValue)value).Text : Convert.ToString(value);
				this.Code = 8;
				result = new byte[4 + text.Length * 2];
				RecordHelpers.WriteString(result, 0, text);
				break;
			}
			case CellValueType2.Boolean:
				this.Code = 10;
				result = new byte[] { (byte)((value is bool && (bool)value) ? 1 : 0) };
				break;
			case CellValueType2.Error:
				this.Code = 11;
				result = new byte[] { (value is byte) ? (byte)value : (byte)0 };
				break;
			default:
				this.Code = 9;
				double number = 0;
				if (value is int)
				{
					number = CompactNumber.ToDouble((int)value);
				}
				else if (value != null && !(value is string))
				{
					number = Convert.ToDouble(value);
				}
				result = BitConverter.GetBytes(number);
				break;
			}
			if (tokens == null)
			{
				// A formula the binary form cannot hold is kept as its result: the value cell
				// records (5, 6, 4, 3) hold the result as the formula records do, without formula.
				this.Code = (this.Code == 9) ? 5 : ((this.Code == 8) ? 6 : ((this.Code == 10) ? 4 : 3));
				this.ExtraBytes = new byte[8 + result.Length];
				Array.Copy(result, 0, this.ExtraBytes, CellBlankRecord.WriteHeader(this.ExtraBytes, true, cell, styles), result.Length);
				return;
			}
			this.ExtraBytes = new byte[8 + result.Length + 2 + 8 + tokens.Length];
			int offset = CellBlankRecord.WriteHeader(this.ExtraBytes, true, cell, styles);
			Array.Copy(result, 0, this.ExtraBytes, offset, result.Length);
			offset += result.Length + 2;
			Array.Copy(BitConverter.GetBytes(tokens.Length), 0, this.ExtraBytes, offset, 4);
			Array.Copy(tokens, 0, this.ExtraBytes, offset + 4, tokens.Length);
		}
	}
}
