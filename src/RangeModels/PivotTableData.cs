using System.Collections;
using Aspose.Cells.Pivot;

namespace RangeModels
{
	/// <summary>
	/// A pivot cache: its fields with their items and the source rows as item indexes.
	/// </summary>
	internal class PivotTableData
	{
		/// <summary>
		/// The number of source rows (cache records).
		/// </summary>
		internal int int_4;

		/// <summary>
		/// The id of the stream that holds the cache.
		/// </summary>
		internal int int_7;

		/// <summary>
		/// Flags: the records are saved (1), the cache is refreshed when the file opens (4), for
		/// the report's cells are not written; refresh is enabled (0x20).
		/// </summary>
		internal ushort ushort_0 = 0x25;

		/// <summary>
		/// When the cache was last refreshed.
		/// </summary>
		internal System.DateTime dateTime_0;

		/// <summary>
		/// The number of records used.
		/// </summary>
		internal int int_9;

		/// <summary>
		/// The number of source fields.
		/// </summary>
		internal int int_2;

		/// <summary>
		/// The cache fields (FilterField).
		/// </summary>
		internal ArrayList arrayList_0;

		/// <summary>
		/// The records: for each source row, the item index of its value in each field.
		/// </summary>
		internal ArrayList arrayList_1 = new ArrayList();

		internal PivotTableSourceType pivotTableSourceType_0 = PivotTableSourceType.ListDatabase;

		/// <summary>
		/// The name of the user who last refreshed the cache.
		/// </summary>
		internal string string_1 = "";
	

		/// <summary>
		/// The extension data (9 bytes) written after the cache's records, null for none.
		/// </summary>
		internal byte[] byte_0;

		/// <summary>
		/// A source range's record as read, kept when it was not understood.
		/// </summary>
		internal byte[] byte_1;

		internal PivotSourceBlockCollection sourceBlocks;

		/// <summary>
		/// The worksheet ranges the cache reads: one for a list, several for a consolidation.
		/// </summary>
		internal WorksheetSource[] worksheetSources;

		/// <summary>
		/// A consolidation's page field item names, by page field; and for each range its page item
		/// indexes.
		/// </summary>
		internal string[][] string_0;

		internal int[] int_1;
	}
}
