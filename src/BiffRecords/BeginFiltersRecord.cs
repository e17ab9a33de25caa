using System;
using System.Collections;
using Aspose.Cells;
using App.Layout;
using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// The beginning of the values a filter column keeps (165): whether blanks are kept.
	/// </summary>
	internal class BeginFiltersRecord : BinaryRecord
	{
		internal BeginFiltersRecord(MultipleFilterCollection filters)
		{
			this.Code = 165;
			this.ExtraBytes = new byte[8];
			if (filters.MatchBlank)
			{
				this.ExtraBytes[0] = 1;
			}
		}
	}
}
