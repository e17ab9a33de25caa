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
		internal PivotGroupByType groupBy;

		internal bool isAutoStart;

		internal bool isAutoEnd;

		internal double start;

		internal double end;

		internal double interval = 1;

		internal System.DateTime startDate;

		internal System.DateTime endDate;

		/// <summary>
		/// The group items (RangeModels.CacheItem) and, for each source item, the group it falls in.
		/// </summary>
		internal System.Collections.ArrayList groupItems;

		internal System.Collections.ArrayList sourceItemGroups;
    }
}
