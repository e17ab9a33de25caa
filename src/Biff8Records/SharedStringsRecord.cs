using System;
using System.Collections;
using BiffStreams;

namespace Biff8Records
{
	/// <summary>
	/// SST (code 252), its CONTINUE records and the EXTSST index (code 255) after them. A string's
	/// count and flags never split; its characters may, and the CONTINUE that takes them on starts
	/// with a new flags byte. The formatting runs of a rich string (first character, font) follow
	/// its characters and split only between runs.
	/// </summary>
	internal class SharedStringsRecord : RecordBase
	{
		private const int MaxData = 8224;

		private ArrayList strings;

		private ArrayList runs;

		private int totalCount;

		private byte[] block = new byte[MaxData];

		private int used;

		private long blockStart;

		/// <summary>
		/// strings are the unique strings in index order; runs holds, at the index of each rich
		/// string, its runs as pairs of first character and font index; totalCount counts every
		/// cell using one.
		/// </summary>
		internal SharedStringsRecord(ArrayList strings, ArrayList runs, int totalCount)
		{
			SetCode(252);
			this.strings = strings;
			this.runs = runs;
			this.totalCount = totalCount;
		}

		internal override void WriteTo(RecordWriter writer)
		{
			// EXTSST indexes every 8th string.
			ArrayList index = new ArrayList();
			blockStart = writer.GetPosition();
			Array.Copy(BitConverter.GetBytes(totalCount), 0, block, 0, 4);
			Array.Copy(BitConverter.GetBytes(strings.Count), 0, block, 4, 4);
			used = 8;
			short code = GetCode();
			for (int i = 0; i < strings.Count; i++)
			{
				string text = (string)strings[i];
				bool wide = false;
				for (int j = 0; j < text.Length; j++)
				{
					if (text[j] > 255)
					{
						wide = true;
						break;
					}
				}
				int charSize = wide ? 2 : 1;
				int[] textRuns = (int[])runs[i];
				int header = (textRuns == null) ? 3 : 5;
				// The count, the flags (and the run count) and the first character go together.
				if (used + header + ((text.Length > 0) ? charSize : 0) > MaxData)
				{
					Flush(writer, code);
					code = 60;
				}
				if (i % 8 == 0)
				{
					PageBreakEntry entry = new PageBreakEntry();
					entry.streamPosition = (uint)(blockStart + 4 + used);
					entry.recordOffset = (ushort)(4 + used);
					index.Add(entry);
				}
				Array.Copy(BitConverter.GetBytes((ushort)text.Length), 0, block, used, 2);
				block[used + 2] = (byte)(wide ? 1 : 0);
				if (textRuns != null)
				{
					block[used + 2] |= 8;
					Array.Copy(BitConverter.GetBytes((ushort)(textRuns.Length / 2)), 0, block, used + 3, 2);
				}
				used += header;
				int next = 0;
				while (true)
				{
					int fit = Math.Min(text.Length - next, (MaxData - used) / charSize);
					for (int j = 0; j < fit; j++)
					{
						char c = text[next + j];
						block[used++] = (byte)c;
						if (wide)
						{
							block[used++] = (byte)(c >> 8);
						}
					}
					next += fit;
					if (next == text.Length)
					{
						break;
					}
					Flush(writer, code);
					code = 60;
					block[0] = (byte)(wide ? 1 : 0);
					used = 1;
				}
				for (int j = 0; textRuns != null && j < textRuns.Length; j += 2)
				{
					if (used + 4 > MaxData)
					{
						Flush(writer, code);
						code = 60;
					}
					Array.Copy(BitConverter.GetBytes((ushort)textRuns[j]), 0, block, used, 2);
					Array.Copy(BitConverter.GetBytes((ushort)textRuns[j + 1]), 0, block, used + 2, 2);
					used += 4;
				}
			}
			Flush(writer, code);
			new PageBreakWriter().WritePageBreaks(writer, index);
		}

		private void Flush(RecordWriter writer, short code)
		{
			writer.WriteInt16(code);
			writer.WriteLowWord(used);
			writer.WriteFirstBytes(block, used);
			blockStart = writer.GetPosition();
			used = 0;
		}
	}
}
