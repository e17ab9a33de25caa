/*
 * Writes the workbook window settings into a fixed 18-byte buffer: window position and size as
 * four two-byte values, a flag byte, the active sheet, the first visible tab and the tab bar
 * width.
 */
using System;
using Aspose.Cells;
namespace Biff8Records
{
	internal class WorkbookViewRecord : RecordBase
	{
		internal WorkbookViewRecord(WorksheetCollection worksheets)
		{
			SetCode(61);
			SetLength(18);
			recordData = new byte[18];
			WorkbookSettings settings = worksheets.Workbook.Settings;
			Array.Copy(BitConverter.GetBytes((ushort)settings.GetWindowLeft()), 0, recordData, 0, 2);
			Array.Copy(BitConverter.GetBytes((ushort)settings.GetWindowTop()), 0, recordData, 2, 2);
			Array.Copy(BitConverter.GetBytes((ushort)settings.GetWindowWidth()), 0, recordData, 4, 2);
			Array.Copy(BitConverter.GetBytes((ushort)settings.GetWindowHeight()), 0, recordData, 6, 2);
			recordData[14] = 1;
			recordData[16] = 88;
			recordData[17] = 2;
			Array.Copy(BitConverter.GetBytes((ushort)worksheets.ActiveSheetIndex), 0, recordData, 10, 2);
			Array.Copy(BitConverter.GetBytes((ushort)worksheets.FirstVisibleTab), 0, recordData, 12, 2);
			Array.Copy(BitConverter.GetBytes((ushort)settings.SheetTabBarWidth), 0, recordData, 16, 2);
			// Byte 8 collects visibility flags: 1 hidden, 2 minimized, 8 horizontal scroll bar, 16
			// vertical scroll bar, 32 tabs shown.
			if (settings.IsHidden)
			{
				recordData[8] |= 1;
			}
			if (settings.IsMinimized)
			{
				recordData[8] |= 2;
			}
			if (settings.IsHScrollBarVisible)
			{
				recordData[8] |= 8;
			}
			if (settings.IsVScrollBarVisible)
			{
				recordData[8] |= 16;
			}
			if (settings.ShowTabs)
			{
				recordData[8] |= 32;
			}
		}
	}
}
