/*
 * Carries the archive stream and a string buffer that nodes append markup to; WriteText sends text
 * as UTF-8 bytes without a byte order mark and flushes.
 */
using System;
using System.Windows.Forms;
using System.Text;

namespace App.Sources
{
	internal class XmlOutputWriter
	{
		internal App.Records.BiffStream Output;
		internal string Buffer = "";

		internal XmlOutputWriter(App.Records.BiffStream output)
		{
			Output = output;
		}

		internal void WriteText(string text)
		{
			byte[] data = UnicodeEncoding.UTF8.GetBytes(text);
			Output.Write(data,0,data.Length);
			Output.Flush();
		    }
	}
}
