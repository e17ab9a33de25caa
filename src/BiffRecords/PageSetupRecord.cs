using System;
using System.Collections;
using Aspose.Cells;
using App.Layout;
using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// The page setup (478): paper, scale, resolution, copies, first page, fit, orientation flags and the printer settings part.
	/// </summary>
	internal class PageSetupRecord : BinaryRecord
	{
		internal PageSetupRecord(PageSetup pageSetup, string printerSettingsId)
		{
			this.Code = 478;
			this.ExtraBytes = new byte[34 + 4 + ((printerSettingsId == null) ? 0 : printerSettingsId.Length * 2)];
			Array.Copy(BitConverter.GetBytes((int)pageSetup.PaperSize), 0, this.ExtraBytes, 0, 4);
			Array.Copy(BitConverter.GetBytes(100), 0, this.ExtraBytes, 4, 4);
			Array.Copy(BitConverter.GetBytes(600), 0, this.ExtraBytes, 8, 4);
			Array.Copy(BitConverter.GetBytes(600), 0, this.ExtraBytes, 12, 4);
			Array.Copy(BitConverter.GetBytes(1), 0, this.ExtraBytes, 16, 4);
			Array.Copy(BitConverter.GetBytes(1), 0, this.ExtraBytes, 20, 4);
			Array.Copy(BitConverter.GetBytes(1), 0, this.ExtraBytes, 24, 4);
			Array.Copy(BitConverter.GetBytes(1), 0, this.ExtraBytes, 28, 4);
			// Landscape sets bit 1; the paper size and orientation are set (not defaults).
			int flags = (pageSetup.Orientation == PageOrientationType.Landscape) ? 2 : 0;
			Array.Copy(BitConverter.GetBytes((ushort)flags), 0, this.ExtraBytes, 32, 2);
			RecordHelpers.WriteString(this.ExtraBytes, 34, printerSettingsId);
		}
	}
}
