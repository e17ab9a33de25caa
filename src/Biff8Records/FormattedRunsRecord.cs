/*
 * Turns a list of font settings over a text into a table of runs. Each run gives the first
 * character index and the font index that applies from that character until the next run.
 */
using System;
using System.Collections;
using Aspose.Cells;
using Aspose.Cells.Charts;

namespace Biff8Records
{
	internal class FormattedRunsRecord : RecordBase
	{
		internal FormattedRunsRecord() : base()
		{
			SetCode(4176);
		}

		/// <summary>
		/// Sorts the settings by start index and fills the gaps before, between and after them with
		/// the default font, then adds a closing run at textLength. If the result has exactly two
		/// runs, nothing is written and the first run's font index is returned. Otherwise it writes
		/// a count plus four bytes per run and returns -1. For example, a text of length 10 with
		/// one setting at 3 of length 4 gives runs 0/default, 3/font, 7/default and 10/default, for
		/// a body of 2 + 4*4 = 18 bytes.
		/// </summary>
		internal int WriteFormattedRuns(int textLength, int defaultFontIndex, ArrayList fontSettings)
		{
			fontSettings.Sort(new StartIndexComparer());
			ArrayList runs = new ArrayList();
			fontSettings.Sort(new StartIndexComparer());
			int position = 0;
			foreach (FontSetting fontSetting in fontSettings)
			{
				// A setting that starts inside the previous one is skipped if it also ends there.
				// Otherwise the default font resumes at the previous end, and position moves to
				// this setting's end.
				if (fontSetting.StartIndex < position)
				{
					if (fontSetting.StartIndex + fontSetting.Length <= position)
					{
						continue;
					}
					TextRunSpan overlapSpan = default(TextRunSpan);
					overlapSpan.firstChar = position;
					overlapSpan.fontIndex = defaultFontIndex;
					runs.Add(overlapSpan);
				}
				else
				{
					if (fontSetting.StartIndex > position)
					{
						TextRunSpan gapSpan = default(TextRunSpan);
						gapSpan.firstChar = position;
						gapSpan.fontIndex = defaultFontIndex;
						runs.Add(gapSpan);
					}
					TextRunSpan fontSpan = default(TextRunSpan);
					fontSpan.firstChar = fontSetting.StartIndex;
					// A setting without a cached font falls back to the default index.
					if (fontSetting.GetCachedFont() == null)
					{
						fontSpan.fontIndex = defaultFontIndex;
					}
					else
					{
						fontSpan.fontIndex = fontSetting.Font.GetFontIndex();
					}
					runs.Add(fontSpan);
				}
				position = fontSetting.StartIndex + fontSetting.Length;
			}
			if (position < textLength)
			{
				TextRunSpan tailSpan = default(TextRunSpan);
				tailSpan.firstChar = position;
				tailSpan.fontIndex = defaultFontIndex;
				runs.Add(tailSpan);
			}
			TextRunSpan endSpan = default(TextRunSpan);
			endSpan.firstChar = textLength;
			endSpan.fontIndex = defaultFontIndex;
			runs.Add(endSpan);
			int count = runs.Count;
			if (count == 2)
			{
				return ((TextRunSpan)runs[0]).fontIndex;
			}
			SetLength((short)(2 + 4 * count));
			recordData = new byte[(int)Length];
			Array.Copy(BitConverter.GetBytes((short)count), 0, recordData, 0, 2);
			int offset = 2;
			foreach (TextRunSpan span in runs)
			{
				Array.Copy(BitConverter.GetBytes((short)span.firstChar), 0, recordData, offset, 2);
				Array.Copy(BitConverter.GetBytes((short)span.fontIndex), 0, recordData, offset + 2, 2);
				offset += 4;
			}
			return -1;
		}
	}
}
