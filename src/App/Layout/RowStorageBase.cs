/*
 * Declares the per-row queries a concrete row store must supply on top of RowStore: length, flags,
 * payload bytes, column count, column lookup and range searches. It adds no state.
 */
using App.Helpers;
namespace App.Layout
{
	internal abstract class RowStorageBase : RowStore
	{
		internal abstract int GetRowLength(int row);

		internal abstract int GetRowFlags(int row);

		internal abstract int ColumnCount();

		internal abstract int FindRange(int row, int start, int end, int from, int to);

		internal abstract int FindRangeChecked(int row, int start, int end, int from, int to, bool check);

		internal abstract int GetColumnIndex(int index);

		internal abstract byte[] GetRowPayload(int row);
	}
}
