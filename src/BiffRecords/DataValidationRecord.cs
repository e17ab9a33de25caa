using System;
using System.Collections;
using Aspose.Cells;
using App.Layout;
using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// A data validation (64): kind, error style, operator and flags, the areas, the four messages and the two formulas.
	/// </summary>
	internal class DataValidationRecord : BinaryRecord
	{
		internal DataValidationRecord()
		{
			this.Code = 64;
		}

		internal void SetData(Validation validation)
		{
			string[] texts = new string[] { validation.string_2, validation.string_3, validation.string_0, validation.string_1 };
			int size = 4 + 4 + validation.areas.Count * 16 + 16;
			foreach (string text in texts)
			{
				if (text != null)
				{
					size += text.Length * 2;
				}
			}
			size += DataValidationRecord.FormulaSize(validation.formula1Tokens) + DataValidationRecord.FormulaSize(validation.formula2Tokens);
			this.ExtraBytes = new byte[size];
			int flags = (validation.validationType & 0xF) | ((validation.errorStyle & 7) << 4) | ((validation.operatorType & 0xF) << 20);
			if (validation.bool_0)
			{
				flags |= 0x100;
			}
			if (validation.bool_1)
			{
				flags |= 0x200;
			}
			if (validation.bool_2)
			{
				flags |= 0x40000;
			}
			if (validation.bool_3)
			{
				flags |= 0x80000;
			}
			Array.Copy(BitConverter.GetBytes(flags), 0, this.ExtraBytes, 0, 4);
			RecordHelpers.WriteCellAreas(validation.areas, this.ExtraBytes, 4);
			int offset = 8 + validation.areas.Count * 16;
			foreach (string text in texts)
			{
				offset = RecordHelpers.WriteString(this.ExtraBytes, offset, text);
			}
			offset = DataValidationRecord.WriteFormula(validation.formula1Tokens, this.ExtraBytes, offset);
			DataValidationRecord.WriteFormula(validation.formula2Tokens, this.ExtraBytes, offset);
		}

		private static int FormulaSize(byte[] tokens)
		{
			return 8 + ((tokens == null) ? 0 : tokens.Length);
		}

		/// <summary>
		/// Writes the token length, the tokens and an empty extra data length.
		/// </summary>
		private static int WriteFormula(byte[] tokens, byte[] data, int offset)
		{
			int length = (tokens == null) ? 0 : tokens.Length;
			Array.Copy(BitConverter.GetBytes(length), 0, data, offset, 4);
			if (tokens != null)
			{
				Array.Copy(tokens, 0, data, offset + 4, length);
			}
			return offset + 8 + length;
		}
	}
}
