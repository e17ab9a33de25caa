using System;
using System.Collections;
using Aspose.Cells;
using App.Layout;
using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// The beginning of a scenario (502): input cell count, flags, name, comment and user.
	/// </summary>
	internal class BeginScenarioRecord : BinaryRecord
	{
		internal BeginScenarioRecord(Scenario scenario)
		{
			this.Code = 502;
			string name = scenario.Name ?? "";
			this.ExtraBytes = new byte[4 + 4 + name.Length * 2 + 4 + ((scenario.Comment == null) ? 0 : scenario.Comment.Length * 2) + 4 + ((scenario.User == null) ? 0 : scenario.User.Length * 2)];
			Array.Copy(BitConverter.GetBytes((ushort)scenario.InputCells.Count), 0, this.ExtraBytes, 0, 2);
			int flags = (scenario.bool_0 ? 1 : 0) | (scenario.bool_1 ? 2 : 0);
			this.ExtraBytes[2] = (byte)flags;
			int offset = RecordHelpers.WriteString(this.ExtraBytes, 4, name);
			offset = RecordHelpers.WriteString(this.ExtraBytes, offset, scenario.Comment);
			RecordHelpers.WriteString(this.ExtraBytes, offset, scenario.User);
		}
	}
}
