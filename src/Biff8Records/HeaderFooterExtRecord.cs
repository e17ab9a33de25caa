/*
 * Packs a page setup's even-page and first-page header and footer texts into one record body. The
 * body has a 38-byte fixed part: the record code, an optional 16-byte view GUID, a flags byte and
 * four length words. Each non-empty text then follows in the fixed order even header, even footer,
 * first header, first footer. Empty texts are treated as absent, so they leave a zero length word
 * and add no bytes.
 */
using System;
using System.Text;
using Aspose.Cells;
using App.Formatting.Tokens;
using App.Helpers;
using BiffStreams;

namespace Biff8Records
{
	internal class HeaderFooterExtRecord : RecordBase
	{
		internal HeaderFooterExtRecord()
		{
			base.SetCode(2204);
		}

		[Enabled(true)]
		internal void FillFromPageSetup(PageSetup pageSetup, byte[] viewGuid)
		{
			string headerEven = pageSetup.GetHeaderFooterText(true, HeaderFooterSection.Even);
			if (headerEven == "")
			{
				headerEven = null;
			}
			string footerEven = pageSetup.GetHeaderFooterText(false, HeaderFooterSection.Even);
			if (footerEven == "")
			{
				footerEven = null;
			}
			string headerFirst = pageSetup.GetHeaderFooterText(true, HeaderFooterSection.First);
			if (headerFirst == "")
			{
				headerFirst = null;
			}
			string footerFirst = pageSetup.GetHeaderFooterText(false, HeaderFooterSection.First);
			if (footerFirst == "")
			{
				footerFirst = null;
			}
			// Each present text adds 3 bytes (a 2-byte count and a 1-byte flag) plus 2 bytes per
			// UTF-16 character. For example, an even header of "Pg" alone gives 38+3+4 = 45.
			base.SetLength(38);
			if (headerEven != null)
			{
				base.SetLength((short)((int)this.Length + 3 + headerEven.Length * 2));
			}
			if (footerEven != null)
			{
				base.SetLength((short)((int)this.Length + 3 + footerEven.Length * 2));
			}
			if (headerFirst != null)
			{
				base.SetLength((short)((int)this.Length + 3 + headerFirst.Length * 2));
			}
			if (footerFirst != null)
			{
				base.SetLength((short)((int)this.Length + 3 + footerFirst.Length * 2));
			}
			this.recordData = new byte[(int)this.Length];
			// Bytes 156 and 8 read little-endian as 2204, so the body repeats its own record code.
			this.recordData[0] = 156;
			this.recordData[1] = 8;
			// When viewGuid is null, bytes 12–27 stay zero.
			if (viewGuid != null)
			{
				Array.Copy(viewGuid, 0, this.recordData, 12, 16);
			}
			int offset = 28;
			this.recordData[28] = pageSetup.GetHeaderFooterFlags();
			// Byte 29 stays zero. The four character counts go at 30, 32, 34 and 36, and their
			// order matches the order in which the texts are appended from 38.
			offset = 30;
			if (headerEven != null)
			{
				Array.Copy(BitConverter.GetBytes((ushort)headerEven.Length), 0, this.recordData, offset, 2);
			}
			offset += 2;
			if (footerEven != null)
			{
				Array.Copy(BitConverter.GetBytes((ushort)footerEven.Length), 0, this.recordData, offset, 2);
			}
			offset += 2;
			if (headerFirst != null)
			{
				Array.Copy(BitConverter.GetBytes((ushort)headerFirst.Length), 0, this.recordData, offset, 2);
			}
			offset += 2;
			if (footerFirst != null)
			{
				Array.Copy(BitConverter.GetBytes((ushort)footerFirst.Length), 0, this.recordData, offset, 2);
			}
			offset += 2;
			if (headerEven != null)
			{
				this.WriteHeaderText(ref offset, headerEven);
			}
			if (footerEven != null)
			{
				this.WriteHeaderText(ref offset, footerEven);
			}
			if (headerFirst != null)
			{
				this.WriteHeaderText(ref offset, headerFirst);
			}
			if (footerFirst != null)
			{
				this.WriteHeaderText(ref offset, footerFirst);
			}
		}

		[Enabled(true)]
		internal void WriteHeaderText(ref int offset, string text)
		{
			Array.Copy(BitConverter.GetBytes((ushort)text.Length), 0, this.recordData, offset, 2);
			offset += 2;
			byte[] array = this.recordData;
			int flagOffset;
			offset = (flagOffset = offset) + 1;
			array[flagOffset] = 1;
			Array.Copy(Encoding.Unicode.GetBytes(text), 0, this.recordData, offset, text.Length * 2);
			offset += text.Length * 2;
		}
	}
}
