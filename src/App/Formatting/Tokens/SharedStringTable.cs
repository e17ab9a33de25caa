/*
 * Keeps a slot array of shared text entries, and uses each entry's Offset as a usage count:
 * lookups and adds raise it, while Release and ReleaseEntry lower it and vacate the slot at zero.
 * Default entries (IsDefault) are also indexed by text in keyMap, so GetOrAdd can share them.
 * Rich-text and object entries live only in the array and are found by scanning. Vacated slots go
 * onto a free stack and are reused before new ones, and NeedsCompaction followed by CompactEntries
 * closes gaps and reports where each slot moved.
 */
using System;
using System.Collections;
using Aspose.Cells;
namespace App.Formatting.Tokens {
	internal class SharedStringTable {
		/// <summary>
		/// Maps text to its default entry, so each text has at most one default entry reachable
		/// through GetOrAdd.
		/// </summary>
		private System.Collections.Hashtable keyMap;
		/// <summary>
		/// Slot array indexed by entry.Index, in which null marks an empty slot; it starts at 16
		/// and doubles in EnsureCapacity.
		/// </summary>
		internal TextValue[] entries;
		/// <summary>
		/// Holds slots vacated by releases; the add paths pop them last-in first-out before using a
		/// new slot, and compaction clears the stack.
		/// </summary>
		private ArrayCollections.FreeIndexStack freeIndices;
		/// <summary>
		/// Number of live entries, which is not the highest used slot and is smaller than it when
		/// gaps exist.
		/// </summary>
		private int count;
		[System.Runtime.CompilerServices.SpecialName]
		internal System.Collections.Hashtable KeyMap() {
			return this.keyMap;
		}
		internal SharedStringTable() {
			this.count = 0;
			this.keyMap = new System.Collections.Hashtable();
			this.entries = new TextValue[16];
			this.freeIndices = new ArrayCollections.FreeIndexStack();
		}
		/// <summary>
		/// Reports whether live entries are not packed into slots 0..count-1, or whether a rich
		/// entry has no format runs. More than one free slot means a gap. A single free slot counts
		/// as a gap when it lies below count, or when any entry sits after it. Otherwise the scan
		/// stops at the first null: count 3 with [A, null, B, C] gives 1 &lt; 3, so true.
		/// </summary>
		[System.Runtime.CompilerServices.SpecialName]
		internal bool NeedsCompaction() {
			if (this.count < 1) {
				return false;
			}
			if (this.freeIndices.Count > 1) {
				return true;
			}
			if (this.freeIndices.Count == 1) {
				int num = this.freeIndices[0];
				if (num < this.count) {
					return true;
				}
				num++;
				while (num < this.entries.Length) {
					if (this.entries[num] != null) {
						break;
					}
					num++;
				}
				if (num != this.entries.Length) {
					return true;
				}
			}
			for (int i = 0; i < this.entries.Length; i++) {
				TextValue entry = this.entries[i];
				if (entry == null) {
					return i < this.count;
				}
				if (entry.IsRichText && !((RichTextString)entry).HasFormatRuns()) {
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Rebuilds a dense layout from per-slot usage counts. A slot with a positive count keeps
		/// its entry, takes that count as Offset and slides down to the next packed slot, with
		/// indexMap recording old to new. Zero-count slots are dropped, and default ones leave
		/// keyMap. Slots past referenceCounts.Length are kept and packed too, so indexMap must be
		/// as long as entries. Example: counts [2,0,5] over [A,B,C] keep A at 0, drop B, move C to
		/// 1 and return 5.
		/// </summary>
		internal int CompactEntries(int[] referenceCounts, int[] indexMap) {
			// Count is rebuilt from the survivors, and the free stack is emptied because packing
			// leaves no gaps below num.
			this.count = 0;
			this.freeIndices.Clear();
			// num is the next packed slot; num2 sums the Offset of entries that change slot, and
			// that sum is the return value.
			int num = 0;
			int num2 = 0;
			for (int i = 0; i < referenceCounts.Length; i++) {
				TextValue entry = this.entries[i];
				if (referenceCounts[i] > 0) {
					this.count++;
					entry.Offset = referenceCounts[i];
					if (i == num) {
						indexMap[i] = i;
					}
					else {
						num2 += entry.Offset;
						indexMap[i] = num;
						entry.Index = num;
						this.entries[num] = entry;
						this.entries[i] = null;
					}
					num++;
				}
				else if (entry != null) {
					if (entry.IsDefault()) {
						this.keyMap.Remove(entry.Text);
					}
					this.entries[i] = null;
				}
			}
			if (this.entries.Length > referenceCounts.Length) {
				for (int j = referenceCounts.Length; j < this.entries.Length; j++) {
					TextValue entry = this.entries[j];
					if (entry != null) {
						if (j != num) {
							num2 += entry.Offset;
							this.entries[num] = entry;
							this.entries[j] = null;
						}
						this.count++;
						indexMap[j] = num;
						entry.Index = num;
						num++;
					}
				}
			}
			return num2;
		}
		/// <summary>
		/// Sums the usage counts of all occupied slots.
		/// </summary>
		[System.Runtime.CompilerServices.SpecialName]
		internal uint TotalLength() {
			uint num = 0u;
			for (int i = 0; i < this.entries.Length; i++) {
				if (this.entries[i] != null) {
					num += (uint)this.entries[i].Offset;
				}
			}
			return num;
		}
		[System.Runtime.CompilerServices.SpecialName]
		internal int Count() {
			return this.count;
		}
		/// <summary>
		/// Doubles the array when count plus extra would reach its length, which keeps at least one
		/// slot past count free. Growth depends on count only, so callers that pass an explicit
		/// index must already have it inside the array.
		/// </summary>
		private void EnsureCapacity(int extra) {
			if (this.count + extra >= this.entries.Length) {
				TextValue[] array = new TextValue[this.entries.Length * 2];
				for (int i = 0; i < this.entries.Length; i++) {
					array[i] = this.entries[i];
				}
				this.entries = array;
			}
		}
		internal TextValue Acquire(int index) {
			this.entries[index].Offset++;
			return this.entries[index];
		}
		internal TextValue GetByIndex(int index) {
			return this.entries[index];
		}
		/// <summary>
		/// When the slot is occupied, only the existing entry's usage count rises and the passed
		/// entry is discarded. Otherwise the entry is indexed by text and placed at the given slot.
		/// </summary>
		internal void InsertEntry(TextValue entry, int index) {
			if (this.entries[index] != null) {
				this.entries[index].Offset++;
				return;
			}
			this.EnsureCapacity(1);
			this.keyMap[entry.Text] = entry;
			this.entries[index] = entry;
			entry.Index = index;
			this.count++;
		}
		/// <summary>
		/// Chooses the entry kind: a non-null value makes an ObjectEntry, format runs make a
		/// RichTextString, and only plain text goes through InsertEntry and keyMap. The first two
		/// branches write the slot without checking whether it is taken.
		/// </summary>
		internal void AddEntry(string text, int index, byte[] formatRuns, object value) {
			this.EnsureCapacity(1);
			if (value != null) {
				ObjectEntry objectEntry = new ObjectEntry(text, formatRuns, value);
				this.entries[index] = objectEntry;
				objectEntry.Index = index;
				this.count++;
				return;
			}
			if (formatRuns != null) {
				RichTextString richText = new RichTextString(text, formatRuns, 0);
				this.entries[index] = richText;
				richText.Index = index;
				this.count++;
				return;
			}
			TextValue plain = new TextValue(text, 0);
			this.InsertEntry(plain, index);
		}
		/// <summary>
		/// Default entries follow the InsertEntry rules; other entries are placed directly and stay
		/// out of keyMap.
		/// </summary>
		internal void PlaceEntry(TextValue entry, int index) {
			if (entry.IsDefault()) {
				if (this.entries[index] != null) {
					this.entries[index].Offset++;
					return;
				}
				this.EnsureCapacity(1);
				this.keyMap[entry.Text] = entry;
				this.entries[index] = entry;
				entry.Index = index;
				this.count++;
				return;
			}
			else
			{
				this.EnsureCapacity(1);
				this.entries[index] = entry;
				entry.Index = index;
				this.count++;
			}
		}
		/// <summary>
		/// Shares one default entry per text. A hit only raises its usage count. A miss creates an
		/// entry with count 1 and puts it in the last freed slot, or else at slot count, growing
		/// the array first when it is full.
		/// </summary>
		internal TextValue GetOrAdd(string text) {
			TextValue entry = (TextValue)this.keyMap[text];
			if (entry != null) {
				entry.Offset++;
			}
			else {
				entry = new TextValue(text, 1);
				this.keyMap[text] = entry;
				if (this.freeIndices.Count != 0) {
					int num = this.freeIndices.Pop();
					this.entries[num] = entry;
					entry.Index = num;
				}
				else if (this.count < this.entries.Length) {
					this.entries[this.count] = entry;
					entry.Index = this.count;
				}
				else {
					this.EnsureCapacity(1);
					this.entries[this.count] = entry;
					entry.Index = this.count;
				}
				this.count++;
			}
			return entry;
		}
		/// <summary>
		/// Lowers the usage count of the entry in the slot. At zero or below, the slot given by
		/// entry.Index is vacated and queued for reuse, and a default entry leaves keyMap.
		/// </summary>
		internal void Release(int index) {
			TextValue entry = this.entries[index];
			entry.Offset--;
			if (entry.Offset <= 0) {
				int slot = entry.Index;
				this.entries[slot] = null;
				this.freeIndices.Add(slot);
				if (entry.IsDefault()) {
					this.keyMap.Remove(entry.Text);
				}
				this.count--;
			}
		}
		internal void ReleaseEntry(TextValue entry) {
			entry.Offset--;
			if (entry.Offset <= 0) {
				this.entries[entry.Index] = null;
				if (entry.IsDefault()) {
					this.keyMap.Remove(entry.Text);
				}
				this.count--;
				this.freeIndices.Add(entry.Index);
			}
		}
		internal void Clear() {
		}
		/// <summary>
		/// Places a rich entry without looking for a duplicate or touching its usage count, and
		/// reuses the last freed slot when there is one.
		/// </summary>
		internal void AppendRichText(RichTextString richText) {
			if (this.freeIndices.Count == 0) {
				this.EnsureCapacity(1);
				this.entries[this.count] = richText;
				richText.Index = this.count;
				this.count++;
			}
			else {
				int num2 = this.freeIndices.Pop();
				this.entries[num2] = richText;
				richText.Index = num2;
				this.count++;
			}
		}
		/// <summary>
		/// Rich entries are not in keyMap, so reuse needs a linear scan of every slot for an
		/// unanchored rich entry with the same text and runs. A miss adds a new entry with count 1.
		/// </summary>
		internal TextValue GetOrAddRichText(string text, byte[] formatRuns) {
			TextValue result = null;
			for (int i = 0; i < this.entries.Length; i++) {
				result = this.entries[i];
				if (result != null && !result.IsAnchored() && result.IsRichText && ((RichTextString)result).MatchesFormatRuns(text, formatRuns)) {
					result.Offset++;
					return result;
				}
			}
			result = new RichTextString(text, formatRuns, 1);
			if (this.freeIndices.Count == 0) {
				this.EnsureCapacity(1);
				this.entries[this.count] = result;
				result.Index = this.count;
				this.count++;
			}
			else {
				int num2 = this.freeIndices.Pop();
				this.entries[num2] = result;
				result.Index = num2;
				this.count++;
			}
			return result;
		}
		/// <summary>
		/// Normalizes the character list against the sheet's default font, then rebuilds format
		/// runs from it. With no runs, the entry collapses into the plain shared entry, which
		/// inherits its whole usage count: a rich Offset of 3 on a plain entry at 2 gives 3 after
		/// GetOrAdd, plus 2, which is 5. If an equal rich entry sits in a lower slot, this one is
		/// vacated and that one gains one use. Otherwise the new runs replace the character list.
		/// </summary>
		internal TextValue ReplaceRichText(RichTextString richText, int sheetIndex, WorksheetCollection worksheets) {
			CharacterSettingsHelper.Normalize(richText.GetCharacterList(), richText.Text.Length, worksheets.GetDefaultFont(sheetIndex), false);
			FontSetting[] array = new FontSetting[richText.GetCharacterList().Count];
			for (int i = 0; i < array.Length; i++) {
				array[i] = (FontSetting)richText.GetCharacterList()[i];
			}
			string text = richText.Text;
			int index = richText.Index;
			byte[] formatRuns = CharacterSettingsHelper.GetFormatRuns(sheetIndex, text, array, worksheets);
			if (formatRuns == null) {
				this.freeIndices.Add(index);
				this.entries[index] = null;
				this.count--;
				TextValue plain = this.GetOrAdd(text);
				if (richText.Offset > 1) {
					plain.Offset += richText.Offset - 1;
				}
				return plain;
			}
			for (int j = 0; j < index; j++) {
				TextValue entry = this.entries[j];
				if (entry != null && entry.IsRichText) {
					RichTextString other = (RichTextString)entry;
					if (other.MatchesFormatRuns(text, formatRuns)) {
						entry.Offset++;
						this.freeIndices.Add(index);
						this.entries[index] = null;
						this.count--;
						return other;
					}
				}
			}
			richText.SetFormatRuns(formatRuns);
			richText.SetCharacterList(null);
			return richText;
		}
		/// <summary>
		/// Returns each distinct text starting with "&amp;=" once, ordered by the SortedList
		/// default comparer.
		/// </summary>
		internal string[] GetSmartMarkers() {
			SortedList sortedList = new SortedList();
			for (int i = 0; i < this.entries.Length; i++) {
				if (this.entries[i] != null && this.entries[i].Text.StartsWith("&=")) {
					sortedList[this.entries[i].Text] = true;
				}
			}
			string[] array = new string[sortedList.Count];
			sortedList.Keys.CopyTo(array, 0);
			return array;
		}
	}
}
