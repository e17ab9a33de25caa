using System;
using System.Collections;
using Aspose.Cells;
using App.Layout;
using PivotTableWriting;
using App.Records;

namespace BiffRecords
{
	/// <summary>
	/// A hyperlink (494): its area, relationship id, location, tooltip and display text.
	/// </summary>
	internal class HyperlinkRecord : BinaryRecord
	{
		internal HyperlinkRecord()
		{
			this.Code = 494;
		}

		internal void SetLink(SheetHyperlink link)
		{
			string[] texts = new string[] { link.relationshipId, link.location, link.tooltip, link.displayText };
			int size = 16;
			foreach (string text in texts)
			{
				size += 4 + ((text == null) ? 0 : text.Length * 2);
			}
			this.ExtraBytes = new byte[size];
			RecordHelpers.WriteCellArea(link.area, this.ExtraBytes, 0);
			int offset = 16;
			foreach (string text in texts)
			{
				offset = RecordHelpers.WriteString(this.ExtraBytes, offset, text);
			}
		}
	}
}
