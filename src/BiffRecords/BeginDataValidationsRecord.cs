using System;
using System.Collections;
using Aspose.Cells;
using App.Layout;
using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// The beginning of the data validations (573): their count.
	/// </summary>
	internal class BeginDataValidationsRecord : BinaryRecord
	{
		internal BeginDataValidationsRecord()
		{
			this.Code = 573;
		}

		internal void SetData(ValidationCollection validations)
		{
			this.ExtraBytes = new byte[18];
			Array.Copy(BitConverter.GetBytes(validations.Count), 0, this.ExtraBytes, 14, 4);
		}
	}
}
