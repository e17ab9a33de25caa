using System;
using System.Collections;
using Aspose.Cells;
using App.Layout;
using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// The beginning of the scenarios (500): their count, the current and the shown one.
	/// </summary>
	internal class BeginScenariosRecord : BinaryRecord
	{
		internal BeginScenariosRecord(ScenarioCollection scenarios)
		{
			this.Code = 500;
			this.ExtraBytes = new byte[10];
			Array.Copy(BitConverter.GetBytes((ushort)scenarios.Count), 0, this.ExtraBytes, 0, 2);
			Array.Copy(BitConverter.GetBytes((ushort)scenarios.int_0), 0, this.ExtraBytes, 2, 2);
			Array.Copy(BitConverter.GetBytes((short)scenarios.int_1), 0, this.ExtraBytes, 4, 2);
		}
	}
}
