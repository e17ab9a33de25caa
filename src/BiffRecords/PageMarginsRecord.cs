using System;
using System.Collections;
using Aspose.Cells;
using App.Layout;
using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// The page margins (477) in inches: left, right, top, bottom, header and footer.
	/// </summary>
	internal class PageMarginsRecord : BinaryRecord
	{
		internal PageMarginsRecord(PageSetup pageSetup)
		{
			this.Code = 477;
			this.ExtraBytes = new byte[48];
			double[] margins = new double[] { 0.7, 0.7, 0.75, 0.75, 0.3, 0.3 };
			for (int i = 0; i < margins.Length; i++)
			{
				Array.Copy(BitConverter.GetBytes(margins[i]), 0, this.ExtraBytes, i * 8, 8);
			}
		}
	}
}
