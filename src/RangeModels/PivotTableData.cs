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
		internal int recordCount;

		/// <summary>
		/// The id of the stream that holds the cache.
		/// </summary>
		internal int streamId;

		/// <summary>
		/// Flags: the records are saved (1), the cache is refreshed when the file opens (4), for
		/// the report's cells are not written; refresh is enabled (0x20).
		/// </summary>
		internal ushort flags = 0x25;

		/// <summary>
		/// When the cache was last refreshed.
		/// </summary>
		internal System.DateTime refreshDate;

		/// <summary>
		/// The number of records used.
		/// </summary>
		internal int usedRecordCount;

		/// <summary>
		/// The number of source fields.
		/// </summary>
		internal int sourceFieldCount;

		/// <summary>
		/// The cache fields (FilterField).
		/// </summary>
		internal ArrayList fields;

		/// <summary>
		/// The records: for each source row, the item index of its value in each field.
		/// </summary>
		internal ArrayList records = new ArrayList();

		internal PivotTableSourceType sourceType = PivotTableSourceType.ListDatabase;

		/// <summary>
		/// The name of the user who last refreshed the cache.
		/// </summary>
		internal string refreshedBy = "";
	

		/// <summary>
		/// The extension data (9 bytes) written after the cache's records, null for none.
		/// </summary>
		internal byte[] extensionData;

		/// <summary>
		/// A source range's record as read, kept when it was not understood.
		/// </summary>
		internal byte[] rawSourceRecord;

		internal PivotSourceBlockCollection sourceBlocks;

		/// <summary>
		/// The worksheet ranges the cache reads: one for a list, several for a consolidation.
		/// </summary>
		internal WorksheetSource[] worksheetSources;

		/// <summary>
		/// A consolidation's page field item names, by page field; and for each range its page item
		/// indexes.
		/// </summary>
		internal string[][] pageItemNames;

		internal int[] pageItemIndexes;
	}
}
