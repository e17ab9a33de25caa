/*
 * Builds the header record (code 20) or the footer record (code 21). SetSections fills the body
 * from left, center and right section texts, and WriteTo falls back to an empty body when nothing
 * was set.
 */
using System;
using System.Text;
using BiffStreams;

namespace Biff8Records
{
	internal class HeaderFooterRecord : RecordBase
	{
		internal HeaderFooterRecord(bool isHeader)
		{
			if (isHeader)
			{
				base.SetCode(20);
				return;
			}
			base.SetCode(21);
		}

		/// <summary>
		/// A non-null sections array needs at least three entries. Each non-empty entry gets its
		/// &amp;L, &amp;C or &amp;R prefix if missing. The body is the total character count, a
		/// flag byte of 1 and the UTF-16 texts. For example, {"A", null, "B"} gives
		/// "&amp;LA&amp;RB", a count of 6 and a length of 3+12 = 15.
		/// </summary>
		internal void SetSections(string[] sections)
		{
			byte[][] encoded = new byte[3][];
			base.SetLength(3);
			int totalChars = 0;
			if (sections != null)
			{
				for (int i = 0; i < 3; i++)
				{
					string text = sections[i];
					if (text != null && text != "")
					{
						switch (i)
						{
						case 0:
							if (!text.StartsWith("&L"))
							{
								text = "&L" + text;
							}
							break;
						case 1:
							if (!text.StartsWith("&C"))
							{
								text = "&C" + text;
							}
							break;
						case 2:
							if (!text.StartsWith("&R"))
							{
								text = "&R" + text;
							}
							break;
						}
						encoded[i] = Encoding.Unicode.GetBytes(text);
						base.SetLength((short)((int)this.Length + encoded[i].Length));
						totalChars += text.Length;
					}
				}
				this.recordData = new byte[(int)this.Length];
				Array.Copy(BitConverter.GetBytes((short)totalChars), 0, this.recordData, 0, 2);
				this.recordData[2] = 1;
				int offset = 3;
				for (int j = 0; j < 3; j++)
				{
					if (encoded[j] != null)
					{
						Array.Copy(encoded[j], 0, this.recordData, offset, encoded[j].Length);
						offset += encoded[j].Length;
					}
				}
			}
		}

		internal override void WriteTo(RecordWriter writer)
		{
			// If SetSections was never called with a non-null array, only the code and
			// WriteLowWord(0) are written, with no body.
			if (this.recordData == null)
			{
				writer.WriteInt16(this.GetCode());
				writer.WriteLowWord(0);
				return;
			}
			base.WriteTo(writer);
		}
	}
}
