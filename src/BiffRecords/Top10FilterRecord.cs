using System;
using System.Collections;
using Aspose.Cells;
using App.Layout;
using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// A top 10 filter (170): top or bottom, by count or percent, how many and the value it cuts at.
	/// </summary>
	internal class Top10FilterRecord : BinaryRecord
	{
		internal Top10FilterRecord()
		{
			this.Code = 170;
		}

		internal void SetData(Top10Filter filter)
		{
			this.ExtraBytes = new byte[14];
			int flags = (filter.IsTop ? 1 : 0) | (filter.IsPercent ? 2 : 0);
			Array.Copy(BitConverter.GetBytes((ushort)flags), 0, this.ExtraBytes, 0, 2);
			Array.Copy(BitConverter.GetBytes(filter.Items), 0, this.ExtraBytes, 2, 4);
			double criteria = (filter.Criteria == null) ? 0 : Convert.ToDouble(filter.Criteria);
			Array.Copy(BitConverter.GetBytes(criteria), 0, this.ExtraBytes, 6, 8);
		}
	}
}
