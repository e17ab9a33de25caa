/*
 * Builds a record with code 91 from workbook settings. It holds a read-only flag at byte 0, a
 * 2-byte value from Settings.method_6 at offset 2, and the author name as ASCII with its length at
 * byte 4 and its text from offset 7.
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
	internal class FileSharingRecord : RecordBase
	{
		[App.Helpers.EnabledAttribute(true)]
		internal FileSharingRecord(Aspose.Cells.Workbook workbook)
		{
			method_2(91);
			// A null Author falls back to "Aspose", and ASCII encoding replaces non-ASCII
			// characters with '?' so there is still one byte per character.
			string s = workbook.Worksheets.Author ?? "Aspose";
			// Convert string to array of bytes.
			byte[] bytes = System.Text.Encoding.ASCII.GetBytes(s);
			method_0((short)(7 + bytes.Length));
			byte_0 = new byte[Length];
			if (workbook.Settings.RecommendReadOnly)
			{
				byte_0[0] = 1;
			}
			// Copy the first array to second array.
			System.Array.Copy( System.BitConverter.GetBytes(workbook.Settings.method_6()), 0, byte_0, 2, 2);
			// The length is cast to byte, so only names up to 255 characters keep a correct length
			// here.
			byte_0[4] = (byte)bytes.Length;
			// Copy the first array to second array.
			System.Array.Copy( bytes, 0, byte_0, 7, bytes.Length);
		}
	}
}
