/*
 * Writes a string as the body of a record with code 442, and recordData is allocated only inside
 * WriteCodeName, not by the constructor.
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
using System.Xml;
using System.Web.SessionState;
using Microsoft.CSharp;
using Microsoft.VisualBasic;


namespace Biff8Records
{
	internal class CodeNameRecord : RecordBase
	{
		internal CodeNameRecord() => SetCode(442);
	
		internal void WriteCodeName(string codeName)
		{
			byte[] bytes = App.Formatting.Tokens.NumberParser.GetStoredBytes(codeName);
			// The payload is a 2-byte character count, a 1-byte flag and the stored bytes, and
			// when GetStoredBytes returns null the record is 3 zero bytes.
			SetLength((short)((bytes != null ? bytes.Length : 0) + 3));
			recordData = new byte[Length];
			if (bytes != null)
			{
				// Copy the first array to second array.
				System.Array.Copy( System.BitConverter.GetBytes(codeName.Length), recordData, 2);
				// Byte 2 becomes 1 when the stored byte count differs from the character count,
				// for example 4 characters stored as 8 bytes.
				if (bytes.Length != codeName.Length)
				{
					recordData[2] = 1;
				}
				// Copy the first array to second array.
				System.Array.Copy( bytes, 0, recordData, 3, Length - 3);
			}
		}
	}
}
