/*
 * Builds the fixed 16-byte payload of the record with code 2057 for either a sheet or the workbook
 * globals stream. InitializeRecord sets the code, the length, the shared bytes and two bytes that
 * depend on the file format. Each constructor then writes a type value at offsets 2-3, and the
 * sheet constructor also changes byte 13.
 */
using System.Diagnostics.CodeAnalysis;
using System.Web;
using System.Web.Caching;
using System.Web.Security;
using System.Runtime.Remoting;
using System.Runtime.CompilerServices;
using System.Security;
using System.Windows.Forms;
using System.Web.SessionState;
using Microsoft.CSharp;
using Microsoft.VisualBasic;


namespace Biff8Records
{
	internal class BofRecord : RecordBase
	{
		// Represents the sheet by specifying type and file format.
		internal BofRecord(Aspose.Cells.SheetType sheetType, Aspose.Cells.FileFormatType fileFormat)
		{
			// InitializeRecord allocates recordData, so it must run before SetSheetType and the byte
			// 13 write, which would otherwise land in an unallocated buffer.
			InitializeRecord(fileFormat);
			SetSheetType(sheetType);
			// Replaces the 4 that InitializeRecord put at byte 13, while the globals constructor
			// keeps 4.
			recordData[13] = 3;
		}
	
		private void InitializeRecord(Aspose.Cells.FileFormatType fileFormat)
		{
			SetCode(2057);
			SetLength(16);
			recordData = new byte[16];
			recordData[1] = 6;
			Aspose.Cells.FileFormatType fileFormatType = fileFormat;
			// Only FileFormatType.Default gets 124 and 32 at offsets 4-5, and every other format
			// gets 23 and 25.
			if (fileFormatType == Aspose.Cells.FileFormatType.Default)
			{
				recordData[4] = 124;
				recordData[5] = 32;
			}
			else
			{
				recordData[4] = 23;
				recordData[5] = 25;
			}
			recordData[6] = 205;
			recordData[7] = 7;
			recordData[8] = 201;
			recordData[9] = 192;
			recordData[12] = 6;
			recordData[13] = 4;
		}
	
		// Used for the workbook globals stream.
		internal BofRecord(Aspose.Cells.FileFormatType fileFormat)
		{
			InitializeRecord(fileFormat);
			// Offsets 2-3 hold a 16-bit type value, here 5 for the globals stream against 16, 32
			// or 64 from SetSheetType.
			recordData[2] = 5;
			recordData[3] = 0;
		}
	
		private void SetSheetType(Aspose.Cells.SheetType sheetType)
		{
			switch (sheetType)
			{
				// Any sheet type other than Chart and BIFF4Macro lands here and gets the same 16
				// as Worksheet.
				default:
				{
					recordData[2] = 16;
					recordData[3] = 0;
					break;
				}
				case Aspose.Cells.SheetType.Worksheet:
				{
					recordData[2] = 16;
					recordData[3] = 0;
					break;
				}
				case Aspose.Cells.SheetType.Chart:
				{
					recordData[2] = 32;
					recordData[3] = 0;
					break;
				}
				case Aspose.Cells.SheetType.BIFF4Macro:
				{
					recordData[2] = 64;
					recordData[3] = 0;
					break;
				}
			}
		}
	}
}
