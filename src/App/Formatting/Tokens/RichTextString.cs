/*
 * Holds a cell string whose formatting is kept either as packed format runs or as a list of
 * FontSetting objects. Each format run is a 4-byte record: a UInt16 start character, then a UInt16
 * font index, both read with BitConverter. LoadFormatRuns and GetCharacters turn the runs into
 * FontSettings. ApplyStyle merges a style into either form, Copy rebinds the formatting to another
 * cell's workbook, and MatchesFormatRuns compares the text and the raw runs.
 */
using Aspose.Cells;
using System;
using System.Collections;

namespace App.Formatting.Tokens
{
	internal class RichTextString : TextValue
	{
		/// <summary>
		/// Packed 4-byte run records; null when the formatting lives only in CharacterList.
		/// </summary>
		internal byte[] FormatRuns;

		/// <summary>
		/// FontSetting objects covering character ranges; GetCharacters returns this list in
		/// preference to FormatRuns whenever it is non-empty.
		/// </summary>
		internal ArrayList CharacterList;

		internal RichTextString()
		{
		}

		internal RichTextString(string text, byte[] formatRuns)
		{
			this.Text = text;
			this.FormatRuns = formatRuns;
		}

		internal RichTextString(string text, byte[] formatRuns, int offset)
		{
			this.Text = text;
			this.FormatRuns = formatRuns;
			this.Offset = offset;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal override bool IsDefault()
		{
			return false;
		}

		internal override bool IsRichText
		{
			get
			{
				return true;
			}
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal override bool IsAnchored()
		{
			return false;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal byte[] GetFormatRuns()
		{
			return this.FormatRuns;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal void SetFormatRuns(byte[] formatRuns)
		{
			this.FormatRuns = formatRuns;
			// Dropping the list matters because GetCharacters prefers a non-empty CharacterList,
			// so a stale list would hide the new runs.
			this.CharacterList = null;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal ArrayList GetCharacterList()
		{
			return this.CharacterList;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal void SetCharacterList(ArrayList characterList)
		{
			this.CharacterList = characterList;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal bool HasFormatRuns()
		{
			return this.FormatRuns != null;
		}

		/// <summary>
		/// Merges the style into each FontSetting's font, then into each run's font. For a run, the
		/// font is fetched by index, styled and added through AddFont, and the index that call
		/// returns replaces the run's old one.
		/// </summary>
		internal void ApplyStyle(Cells cells, Aspose.Cells.Style style, StyleFlag styleFlag)
		{
			if (this.CharacterList != null && this.CharacterList.Count > 0)
			{
				for (int i = 0; i < this.CharacterList.Count; i++)
				{
					FontSetting fontSetting = (FontSetting)this.CharacterList[i];
					FontStyleApplier.ApplyStyle(style, fontSetting.Font, styleFlag);
				}
			}
			if (this.FormatRuns != null && this.FormatRuns.Length > 0)
			{
				for (int j = 0; j < this.FormatRuns.Length; j += 4)
				{
					int start = (int)BitConverter.ToUInt16(this.FormatRuns, j);
					// Runs are taken in order, so the first run that starts at or past the end of
					// Text ends the loop. For Text "Hello", a run starting at 5 and every run
					// after it are ignored.
					if (start >= this.Text.Length)
					{
						break;
					}
					int fontIndex = (int)BitConverter.ToUInt16(this.FormatRuns, j + 2);
					Font font = cells.GetWorksheets().GetFont(fontIndex);
					FontStyleApplier.ApplyStyle(style, font, styleFlag);
					fontIndex = cells.GetWorksheets().AddFont(font);
					// Writes the first two bytes of the new index over the record's font-index
					// field; the start field is left unchanged.
					Array.Copy(BitConverter.GetBytes(fontIndex), 0, this.FormatRuns, j + 2, 2);
				}
			}
		}

		internal void LoadFormatRunsFrom(RichTextString source, Cell cell)
		{
			this.LoadFormatRuns(source.FormatRuns, cell);
		}

		/// <summary>
		/// Replaces the raw runs with FontSettings and leaves FormatRuns null. A null input gives
		/// an empty CharacterList. Each run ends where the next one starts, and the last run ends
		/// at the end of Text. For "Hello" with runs (0, A) and (3, B), the result is [0,3) in font
		/// A and [3,5) in font B.
		/// </summary>
		internal void LoadFormatRuns(byte[] formatRuns, Cell cell)
		{
			this.FormatRuns = null;
			if (formatRuns != null)
			{
				ArrayList arrayList = new ArrayList();
				for (int i = 0; i < formatRuns.Length; i += 4)
				{
					int start = (int)BitConverter.ToUInt16(formatRuns, i);
					if (start >= this.Text.Length)
					{
						break;
					}
					// When the first run starts after 0, the leading gap gets its own setting in
					// the cell's display-style font.
					if (i == 0 && start != 0)
					{
						FontSetting fontSetting = new FontSetting(0, start, cell.cells.GetWorksheets(), false);
						fontSetting.Font.Copy(cell.GetDisplayStyle().Font);
						arrayList.Add(fontSetting);
					}
					int fontIndex = (int)BitConverter.ToUInt16(formatRuns, i + 2);
					int length;
					if (i + 4 >= formatRuns.Length)
					{
						length = this.Text.Length - start;
					}
					else
					{
						length = (int)BitConverter.ToUInt16(formatRuns, i + 4) - start;
					}
					FontSetting fontSetting2 = new FontSetting(start, length, cell.cells.GetWorksheets(), false);
					fontSetting2.Font.Copy(cell.cells.GetWorksheets().GetFont(fontIndex));
					arrayList.Add(fontSetting2);
				}
				this.CharacterList = arrayList;
				return;
			}
			this.CharacterList = new ArrayList();
		}

		/// <summary>
		/// Converts this object's own runs into CharacterList; afterwards only the list form
		/// remains.
		/// </summary>
		internal void CommitFormatRuns(Cell cell)
		{
			this.LoadFormatRuns(this.FormatRuns, cell);
			this.FormatRuns = null;
		}

		/// <summary>
		/// Copies the text and formatting from source into fresh FontSettings bound to targetCell's
		/// worksheets. Any previous list or runs on this object are discarded.
		/// </summary>
		internal void Copy(Cell sourceCell, RichTextString source, Cell targetCell)
		{
			this.Text = source.Text;
			this.CharacterList = new ArrayList();
			this.FormatRuns = null;
			ArrayList characters = source.GetCharacters(sourceCell.cells.GetWorksheets(), sourceCell);
			for (int i = 0; i < characters.Count; i++)
			{
				FontSetting fontSetting = (FontSetting)characters[i];
				FontSetting fontSetting2 = new FontSetting(fontSetting.StartIndex, fontSetting.Length, targetCell.cells.GetWorksheets(), false);
				fontSetting2.Font.Copy(fontSetting.Font);
				this.CharacterList.Add(fontSetting2);
			}
		}

		/// <summary>
		/// Returns the stored list after normalizing it against the cell's text length and style
		/// font. Otherwise it builds a new list from FormatRuns, which is not stored. It returns
		/// null when neither form exists.
		/// </summary>
		internal ArrayList GetCharacters(WorksheetCollection worksheets, Cell cell)
		{
			if (this.CharacterList != null && this.CharacterList.Count != 0)
			{
				CharacterSettingsHelper.Normalize(this.CharacterList, cell.GetStringText().Length, cell.GetStyle().Font, false);
				FontSetting fontSetting = (FontSetting)this.CharacterList[0];
				// If normalization leaves a gap before the first setting, the gap is filled with
				// the cell style's font.
				if (fontSetting.StartIndex != 0)
				{
					FontSetting fontSetting2 = new FontSetting(0, fontSetting.StartIndex, worksheets, false);
					fontSetting2.Font.Copy(cell.GetStyle().Font);
					this.CharacterList.Insert(0, fontSetting2);
				}
				return this.CharacterList;
			}
			if (this.FormatRuns != null)
			{
				byte[] array = this.FormatRuns;
				ArrayList arrayList = new ArrayList();
				int i;
				for (i = 0; i < array.Length; i += 4)
				{
					int start = (int)BitConverter.ToUInt16(array, i);
					if (start >= this.Text.Length)
					{
						// If even the first run starts beyond the text, the whole text becomes one
						// setting in the display-style font.
						if (i == 0)
						{
							FontSetting wholeText = new FontSetting(0, this.Text.Length, worksheets, false);
							wholeText.Font.Copy(cell.GetDisplayStyle().Font);
							arrayList.Add(wholeText);
						}
						return arrayList;
					}
					if (i == 0 && start != 0)
					{
						FontSetting fontSetting3 = new FontSetting(0, start, worksheets, false);
						fontSetting3.Font.Copy(cell.GetDisplayStyle().Font);
						arrayList.Add(fontSetting3);
					}
					int fontIndex = (int)BitConverter.ToUInt16(array, i + 2);
					int length;
					if (i + 4 >= array.Length)
					{
						length = this.Text.Length - start;
					}
					else
					{
						length = (int)BitConverter.ToUInt16(array, i + 4) - start;
					}
					// Clamps the length to the text. With Text length 6, a run at 2 and the next
					// run at 10, the length goes from 8 to 4.
					if (start + length > this.Text.Length)
					{
						length = this.Text.Length - start;
					}
					// Zero or negative lengths, from repeated or descending start offsets, produce
					// no setting.
					if (length > 0)
					{
						Font font;
						if (fontIndex < 0)
						{
							font = null;
						}
						else
						{
							// Stored indexes above 4 are shifted down by one before lookup, so 6
							// reads font 5 while 4 reads font 4. An index past the end of the font
							// collection falls back to font 0.
							if (fontIndex > 4)
							{
								fontIndex--;
							}
							if (fontIndex >= worksheets.GetFonts().Count)
							{
								font = (Font)worksheets.GetFonts()[0];
							}
							else
							{
								font = (Font)worksheets.GetFonts()[fontIndex];
							}
						}
						FontSetting fontSetting4 = new FontSetting(start, length, worksheets, false);
						if (font != null)
						{
							fontSetting4.Font.Copy(font);
						}
						arrayList.Add(fontSetting4);
					}
				}
				return arrayList;
			}
			return null;
		}

		/// <summary>
		/// True only when the text is equal and the stored runs match formatRuns byte for byte.
		/// Returns false whenever this object has no raw runs.
		/// </summary>
		internal bool MatchesFormatRuns(string text, byte[] formatRuns)
		{
			if (!(this.Text == text) || this.FormatRuns == null)
			{
				return false;
			}
			byte[] array = this.FormatRuns;
			if (array.Length != formatRuns.Length)
			{
				return false;
			}
			bool result = true;
			for (int i = 0; i < formatRuns.Length; i++)
			{
				if (array[i] != formatRuns[i])
				{
					result = false;
					break;
				}
			}
			return result;
		}
	}
}
