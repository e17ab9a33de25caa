/*
 * Builds a 36-byte record that holds a comment's index and the cell the comment sits on.
 */
using System;
using Aspose.Cells;
using App.Formatting.Tokens;
using App.Records;
using PivotTableWriting;

namespace BiffRecords
{
	internal class NoteRecord : BinaryRecord
	{
		internal NoteRecord(int index, Comment comment)
		{
			this.Code = 635;
			this.ExtraBytes = new byte[36];
			// The comment's row and column become a one-cell area, with matching start and end. It
			// is written after the 4-byte index, at offset 4.
			CellArea cellArea = default(CellArea);
			cellArea.StartColumn = comment.Column;
			cellArea.EndColumn = comment.Column;
			cellArea.StartRow = comment.Row;
			cellArea.EndRow = comment.Row;
			Array.Copy(BitConverter.GetBytes(index), 0, this.ExtraBytes, 0, 4);
			RecordHelpers.WriteCellArea(cellArea, this.ExtraBytes, 4);
		}
	}
}
