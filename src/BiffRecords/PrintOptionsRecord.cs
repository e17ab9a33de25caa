using System;
using System.Collections;
using Aspose.Cells;
using App.Layout;
using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// The print options (476): centring, headings and grid lines.
	/// </summary>
	internal class PrintOptionsRecord : BinaryRecord
	{
		internal PrintOptionsRecord(PageSetup pageSetup)
		{
			this.Code = 476;
			this.ExtraBytes = new byte[2];
		}
	}
}
