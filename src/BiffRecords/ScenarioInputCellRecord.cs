using System;
using System.Collections;
using Aspose.Cells;
using App.Layout;
using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// A scenario input cell (504): its cell and the value the scenario gives it.
	/// </summary>
	internal class ScenarioInputCellRecord : BinaryRecord
	{
		internal ScenarioInputCellRecord(ScenarioInputCell inputCell)
		{
			this.Code = 504;
			string value = inputCell.Value ?? "";
			this.ExtraBytes = new byte[10 + 4 + value.Length * 2];
			Array.Copy(BitConverter.GetBytes(inputCell.Row), 0, this.ExtraBytes, 0, 4);
			Array.Copy(BitConverter.GetBytes(inputCell.Column), 0, this.ExtraBytes, 4, 4);
			RecordHelpers.WriteString(this.ExtraBytes, 10, value);
		}
	}
}
