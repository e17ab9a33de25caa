using System;
using System.Collections;
using Aspose.Cells;
using App.Layout;
using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// The beginning of the header and footer (479): flags and the odd, even and first page texts.
	/// </summary>
	internal class BeginHeaderFooterRecord : BinaryRecord
	{
		internal BeginHeaderFooterRecord()
		{
			this.Code = 479;
		}

		internal void SetData(PageSetup pageSetup)
		{
			string[] texts = new string[] { pageSetup.GetText(true), pageSetup.GetText(false), null, null, null, null };
			int size = 2;
			for (int i = 0; i < texts.Length; i++)
			{
				if (texts[i] != null && texts[i].Length == 0)
				{
					texts[i] = null;
				}
				size += 4 + ((texts[i] == null) ? 0 : texts[i].Length * 2);
			}
			this.ExtraBytes = new byte[size];
			// Headers scale with the document and align with the margins.
			this.ExtraBytes[0] = 4 | 8;
			int offset = 2;
			for (int i = 0; i < texts.Length; i++)
			{
				offset = RecordHelpers.WriteString(this.ExtraBytes, offset, texts[i]);
			}
		}
	}
}
