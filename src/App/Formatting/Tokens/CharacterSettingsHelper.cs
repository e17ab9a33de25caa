using System;
using System.Collections;
using Aspose.Cells;

namespace App.Formatting.Tokens
{
	/// <summary>
	/// Rich-text runs of a text: as a list of FontSetting and as the 4-byte format runs (a
	/// UInt16 start character, then a UInt16 font index) the string table keeps.
	/// </summary>
	internal class CharacterSettingsHelper
	{
		/// <summary>
		/// Orders the runs by start and fits them to textLength: runs starting at or past the end
		/// go, each run ends where the next starts, and the last reaches the end. With merge set,
		/// a run whose font equals the previous one's joins it. Text before the first run keeps
		/// the default font (callers add a run for it).
		/// </summary>
		internal static void Normalize(ArrayList runs, int textLength, Font defaultFont, bool merge)
		{
			runs.Sort(new StartIndexComparer());
			for (int i = runs.Count - 1; i >= 0; i--)
			{
				FontSetting run = (FontSetting)runs[i];
				if (run.StartIndex >= textLength || run.Length <= 0)
				{
					runs.RemoveAt(i);
				}
			}
			for (int i = 0; i < runs.Count; i++)
			{
				FontSetting run = (FontSetting)runs[i];
				int end = i + 1 < runs.Count ? ((FontSetting)runs[i + 1]).StartIndex : textLength;
				run.SetLength(end - run.StartIndex);
			}
			if (merge)
			{
				for (int i = runs.Count - 1; i > 0; i--)
				{
					FontSetting run = (FontSetting)runs[i];
					FontSetting previous = (FontSetting)runs[i - 1];
					if (run.Font.IsSameAs(previous.Font))
					{
						previous.SetLength(previous.Length + run.Length);
						runs.RemoveAt(i);
					}
				}
			}
		}

		/// <summary>
		/// The format runs of text, each run's font added to the workbook's fonts; null when no
		/// run's font differs from the sheet's default font.
		/// </summary>
		internal static byte[] GetFormatRuns(int sheetIndex, string text, FontSetting[] runs, WorksheetCollection worksheets)
		{
			Font defaultFont = worksheets.GetDefaultFont(sheetIndex);
			bool distinct = false;
			for (int i = 0; i < runs.Length; i++)
			{
				if (runs[i].StartIndex < text.Length && !runs[i].Font.IsSameAs(defaultFont))
				{
					distinct = true;
					break;
				}
			}
			if (!distinct)
			{
				return null;
			}
			byte[] formatRuns = new byte[runs.Length * 4];
			int length = 0;
			for (int i = 0; i < runs.Length; i++)
			{
				if (runs[i].StartIndex >= text.Length)
				{
					break;
				}
				Array.Copy(BitConverter.GetBytes((ushort)runs[i].StartIndex), 0, formatRuns, length, 2);
				Array.Copy(BitConverter.GetBytes((ushort)worksheets.AddFont(runs[i].Font)), 0, formatRuns, length + 2, 2);
				length += 4;
			}
			if (length < formatRuns.Length)
			{
				byte[] trimmed = new byte[length];
				Array.Copy(formatRuns, 0, trimmed, 0, length);
				formatRuns = trimmed;
			}
			return formatRuns;
		}
	}
}
