namespace Aspose.Cells.Pivot
{
    public class SxRng
    {
        internal int m_iMaxDocRecord;
        internal int m_imoMaxPosItem;

		/// <summary>
		/// The grouping: by what, whether the start and end are automatic, the numeric start, end
		/// and interval, or the date start and end.
		/// </summary>
		internal PivotGroupByType pivotGroupByType_0;

		internal bool bool_0;

		internal bool bool_1;

		internal double double_0;

		internal double double_1;

		internal double double_2 = 1;

		internal System.DateTime dateTime_0;

		internal System.DateTime dateTime_1;

		/// <summary>
		/// The group items (RangeModels.CacheItem) and, for each source item, the group it falls in.
		/// </summary>
		internal System.Collections.ArrayList arrayList_0;

		internal System.Collections.ArrayList arrayList_1;
    }
}
