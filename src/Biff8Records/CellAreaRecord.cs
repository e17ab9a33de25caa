/*
 * Packs a CellArea into an 8-byte record with code 222. Byte 0 is fixed at 12, the start and end
 * rows take two bytes each at offsets 2 and 4, and the columns take bytes 6 and 7.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Web;
using System.Web.Caching;
using System.Web.Security;
using System.Text;
using System.Runtime.Remoting;
using System.Runtime.CompilerServices;
using System.Security;
using System.Windows.Forms;
using System.Web.SessionState;
using Microsoft.CSharp;
using Microsoft.VisualBasic;


namespace Biff8Records
{
	internal class CellAreaRecord : RecordBase
	{
		public CellAreaRecord(Aspose.Cells.CellArea cellArea)
		{
			SetCode(222);
			SetLength(8);
			recordData = new byte[8];
			recordData[0] = 12;
			// Copy the first array to the second array.
			System.Array.Copy( System.BitConverter.GetBytes(cellArea.StartRow), 0, recordData, 2, 2);
			// Copy the first array to the second array.
			System.Array.Copy( System.BitConverter.GetBytes(cellArea.EndRow), 0, recordData, 4, 2);
			// Casting to byte keeps only the low 8 bits of a column index, so column 256 would be
			// stored as 0.
			recordData[6] = (byte)cellArea.StartColumn;
			recordData[7] = (byte)cellArea.EndColumn;
		}
	}
}
