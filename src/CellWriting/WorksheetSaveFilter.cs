/*
 * Prepares every worksheet of a workbook for saving in a given format. It renumbers cell, row and
 * column style indexes through a style map, compacts the shared-string table, and gathers
 * per-sheet flag bits taken from a per-style flag table. The constructor chooses which of these
 * jobs run from the save format and builds the lookup tables. BuildFlagMap then walks the sheets
 * last to first, covering columns, rows and cells, and after compaction rewrites the shared-string
 * cells a second time. StartRow, ProcessCell and FinishRow share cursor state in fields, so
 * currentRow and position must be set before each call; Matches feeds single cells through the
 * same path.
 */
using App.Formatting.Tokens;
using App.Helpers;
using App.Layout;
using Aspose.Cells;
using System;
using System.Drawing;

namespace CellWriting
{
	internal class WorksheetSaveFilter : IFormulaEvaluator
	{
		/// <summary>
		/// Highest zero-based row index the format allows; used when deciding whether the last row
		/// of a sheet is marked.
		/// </summary>
		private readonly int maxRow;

		/// <summary>
		/// Number of columns the format allows; a row holding exactly this many cells is treated as
		/// full in StartRow.
		/// </summary>
		private readonly int columnCount;

		private readonly Aspose.Cells.Workbook workbook;

		private readonly StyleCollection styles;

		private SharedStringTable sharedStrings;

		private bool checkStyleFlags;

		private bool trackRowFlags;

		/// <summary>
		/// Flag byte of style 0, or of style 15 when style 0 has none.
		/// </summary>
		private int defaultFlags;

		/// <summary>
		/// One flag byte per style index, from BuildFlagTable.
		/// </summary>
		private byte[] styleFlags;

		/// <summary>
		/// Maps old style indexes to new ones; only indexes above styleMapThreshold are looked up.
		/// </summary>
		private int[] styleMap;

		private int styleMapThreshold;

		/// <summary>
		/// How many cells use each shared-string entry that existed at construction; entries added
		/// later are not counted.
		/// </summary>
		private int[] stringUseCounts;

		/// <summary>
		/// Where each shared-string entry has moved to; starts as the identity map.
		/// </summary>
		private int[] stringMap;

		private Aspose.Cells.Cells cells;

		private bool remapStyles = true;

		private bool compactStrings = true;

		private bool preserveString;

		private bool noPrimaryFlags;

		private bool noSecondaryFlags;

		private CellValue cellValue = new CellValue();

		private RowData currentRow;

		private RowData previousRow;

		/// <summary>
		/// Current cell or row index in the cursor walk.
		/// </summary>
		private int position;

		/// <summary>
		/// Style index of the current row; -1 means not yet resolved, and it is computed lazily.
		/// </summary>
		private int rowStyleIndex;

		/// <summary>
		/// Flag bits for the current and preceding rows. Each consecutive row shifts them left by
		/// two, so bits 1 and 2 describe the current row and bits 4 and 8 the row before.
		/// </summary>
		private int pendingFlags;

		/// <summary>
		/// Index of the last row seen in the current sheet; -1 means none yet.
		/// </summary>
		private int lastRowIndex;

		/// <summary>
		/// Resolved style of the cell being processed, either explicit or inherited.
		/// </summary>
		private int styleIndex;

		internal WorksheetSaveFilter(Aspose.Cells.Workbook workbook, Aspose.Cells.SaveOptions saveOptions)
		{
			this.workbook = workbook;
			this.styles = workbook.GetStyles();
			this.compactStrings = true;
			// Zero-based limits for the newer formats; the legacy binary format narrows these to
			// 65535 rows and 255 columns.
			int lastRow = 1048575;
			int lastColumn = 16383;
			switch (saveOptions.SaveFormat)
			{
			case Aspose.Cells.SaveFormat.Excel97To2003:
				lastRow = 65535;
				lastColumn = 255;
				this.checkStyleFlags = true;
				// BuildIndexMap below leaves style remapping off when no style goes unused.
				this.remapStyles = true;
				break;
			case Aspose.Cells.SaveFormat.Xlsx:
			case Aspose.Cells.SaveFormat.Xlsm:
			case Aspose.Cells.SaveFormat.Xltx:
			case Aspose.Cells.SaveFormat.Xltm:
			case Aspose.Cells.SaveFormat.Xlsb:
				this.checkStyleFlags = true;
				this.remapStyles = true;
				break;
			case Aspose.Cells.SaveFormat.CSV:
			case Aspose.Cells.SaveFormat.TabDelimited:
			case Aspose.Cells.SaveFormat.Pdf:
			case Aspose.Cells.SaveFormat.XPS:
			case Aspose.Cells.SaveFormat.TIFF:
			case Aspose.Cells.SaveFormat.SVG:
			case Aspose.Cells.SaveFormat.Dif:
				this.compactStrings = false;
				this.remapStyles = false;
				break;
			// HTML output remaps styles but leaves the string table untouched.
			case Aspose.Cells.SaveFormat.Html:
			case Aspose.Cells.SaveFormat.MHtml:
				this.compactStrings = false;
				this.remapStyles = true;
				break;
			default:
				this.remapStyles = true;
				break;
			}
			this.maxRow = lastRow;
			this.columnCount = lastColumn + 1;
			if (this.compactStrings)
			{
				this.sharedStrings = workbook.Worksheets.sharedStrings;
				// Even when the table itself needs no compaction, a sheet with PreserveString
				// still forces it, because its non-string cells are turned into shared strings.
				if (!this.sharedStrings.NeedsCompaction())
				{
					this.compactStrings = false;
					for (int i = workbook.Worksheets.Count - 1; i > -1; i--)
					{
						if (workbook.Worksheets[i].Cells.PreserveString)
						{
							this.compactStrings = true;
							break;
						}
					}
				}
				if (this.compactStrings)
				{
					this.stringUseCounts = new int[this.sharedStrings.entries.Length];
					this.stringMap = new int[this.sharedStrings.entries.Length];
					for (int j = 0; j < this.stringMap.Length; j++)
					{
						this.stringMap[j] = j;
					}
				}
			}
			if (this.remapStyles)
			{
				this.styleMap = this.styles.BuildIndexMap();
				if (this.styleMap == null)
				{
					this.remapStyles = false;
				}
				else
				{
					// Indexes up to and including the value in slot 0 stay as they are. If slot 0
					// holds 20, style 20 is kept and style 21 becomes styleMap[21].
					this.styleMapThreshold = this.styleMap[0];
				}
			}
			this.trackRowFlags = false;
			if (this.checkStyleFlags)
			{
				this.styleFlags = this.styles.BuildFlagTable();
				if (this.styleFlags == null)
				{
					this.checkStyleFlags = false;
				}
				else
				{
					this.defaultFlags = this.styleFlags[0];
					// Row tracking is switched on only when style 0 carries no flags; style 15's
					// flags are then used as the defaults.
					if (this.defaultFlags == 0)
					{
						this.trackRowFlags = true;
						this.defaultFlags = (int)this.styleFlags[15];
					}
				}
			}
		}

		/// <summary>
		/// Processes one cell for an IFormulaEvaluator caller. StartRow runs whenever the row
		/// object changes, and the method always returns false.
		/// </summary>
		public bool Matches(RowData row, int position)
		{
			if (this.currentRow != row)
			{
				this.currentRow = row;
				this.StartRow();
			}
			this.position = position;
			this.ProcessCell();
			return false;
		}

		/// <summary>
		/// Whether BuildFlagMap may move cells' style indexes or shared-string entries.
		/// </summary>
		internal bool Renumbers
		{
			get
			{
				return this.compactStrings || this.remapStyles;
			}
		}

		/// <summary>
		/// Returns null when the format needs no renumbering and no flag checks. Otherwise it
		/// returns a SheetFlagMap with PrimaryFlags and/or SecondaryFlags set for each sheet whose
		/// default or column style flags carry those bits; it stays null if no sheet does. String
		/// compaction still runs in that case.
		/// </summary>
		internal SheetFlagMap BuildFlagMap()
		{
			SheetFlagMap result = null;
			if (!this.compactStrings && !this.remapStyles)
			{
				if (!this.checkStyleFlags)
				{
					return result;
				}
			}
			for (int i = this.workbook.Worksheets.Count - 1; i > -1; i--)
			{
				this.cells = this.workbook.Worksheets[i].Cells;
				this.preserveString = this.cells.PreserveString;
				if (this.checkStyleFlags)
				{
					// Per-sheet state starts from the default flags. Bits 1 and 2 mark primary
					// flags, and bits 4 and 8 mark secondary.
					this.noPrimaryFlags = ((this.defaultFlags & 3) == 0);
					this.noSecondaryFlags = ((this.defaultFlags & 12) == 0);
				}
				// Columns are inspected only when styles are remapped or rows tracked, so with
				// flag checks alone the sheet result depends only on the defaults.
				if (this.remapStyles || this.trackRowFlags)
				{
					Aspose.Cells.ColumnCollection columns = this.cells.Columns;
					if (columns.defaultColumn != null)
					{
						int columnStyle = columns.defaultColumn.GetStyleIndex();
						if (this.remapStyles && columnStyle > this.styleMapThreshold)
						{
							columnStyle = this.styleMap[columnStyle];
							columns.defaultColumn.SetStyleIndex(columnStyle);
						}
						if (this.checkStyleFlags && columnStyle > -1)
						{
							int flags = (int)this.styleFlags[columnStyle];
							if (this.noPrimaryFlags)
							{
								// Column styles test different masks: bits 1 and 4 for primary,
								// bits 2 and 8 for secondary.
								this.noPrimaryFlags = ((flags & 5) == 0);
							}
							if (this.noSecondaryFlags)
							{
								this.noSecondaryFlags = ((flags & 10) == 0);
							}
						}
					}
					for (int j = columns.Count - 1; j > -1; j--)
					{
						this.ProcessColumn(columns.GetColumnByIndex(j));
					}
				}
				if (this.checkStyleFlags)
				{
					if (!this.noPrimaryFlags)
					{
						// Each flag array is created lazily, sized to every sheet and cleared to
						// false, the first time any sheet needs it.
						if (result == null)
						{
							result = new SheetFlagMap(this.workbook);
							result.PrimaryFlags = new bool[result.SheetCount];
							ArrayDimensionHelper.Fill(result.PrimaryFlags, 0, result.SheetCount, false);
						}
						else if (result.PrimaryFlags == null)
						{
							result.PrimaryFlags = new bool[result.SheetCount];
							ArrayDimensionHelper.Fill(result.PrimaryFlags, 0, result.SheetCount, false);
						}
						result.PrimaryFlags[i] = true;
					}
					if (!this.noSecondaryFlags)
					{
						if (result == null)
						{
							result = new SheetFlagMap(this.workbook);
							result.SecondaryFlags = new bool[result.SheetCount];
							ArrayDimensionHelper.Fill(result.SecondaryFlags, 0, result.SheetCount, false);
						}
						else if (result.SecondaryFlags == null)
						{
							result.SecondaryFlags = new bool[result.SheetCount];
							ArrayDimensionHelper.Fill(result.SecondaryFlags, 0, result.SheetCount, false);
						}
						result.SecondaryFlags[i] = true;
					}
				}
				if (this.compactStrings || this.checkStyleFlags)
				{
					// The column lookup serves GetColumnStyleIndex while cells inherit styles; it
					// is cleared once the sheet's rows are done.
					this.cells.columnLookup = new ColumnWidthTable(this.cells, 16383);
				}
				RowStore rowStore = this.cells.GetRowStore();
				ICellEnumerator rowCursor = rowStore.CreateCursor();
				this.lastRowIndex = -1;
				// MoveNext yields the next occupied index and a negative value when finished; the
				// same pattern drives the cell loop.
				while ((this.position = rowCursor.MoveNext()) >= 0)
				{
					this.currentRow = rowStore.GetRow(this.position);
					this.StartRow();
					if (this.currentRow.Count > 0)
					{
						ICellEnumerator cellCursor = this.currentRow.CreateCursor();
						while ((this.position = cellCursor.MoveNext()) >= 0)
						{
							this.ProcessCell();
						}
					}
					this.FinishRow();
				}
				if (this.checkStyleFlags)
				{
					this.cells.ClearColumnLookup();
					// After the sheet's last row, that row gets its collapsed bit when bit 2 is
					// not pending, the defaults carry bit 1, and the row lies below the format's
					// last row.
					if ((this.pendingFlags & 2) == 0 && (this.defaultFlags & 1) != 0 && this.lastRowIndex > -1 && this.lastRowIndex < this.maxRow)
					{
						this.previousRow.SetFlags(1, CellFormat.ByteWithCollapsedBit(this.previousRow.GetFlags(1), true));
					}
				}
				else if (this.compactStrings)
				{
					this.cells.ClearColumnLookup();
				}
			}
			if (!this.compactStrings)
			{
				return result;
			}
			// GetOrAdd may have grown the table during PreserveString conversion, so the map is
			// resized before CompactEntries receives it together with the use counts.
			if (this.sharedStrings.entries.Length != this.stringMap.Length)
			{
				this.stringMap = new int[this.sharedStrings.entries.Length];
			}
			int remaining = this.sharedStrings.CompactEntries(this.stringUseCounts, this.stringMap);
			// CompactEntries returns a count. While it is positive, every shared-string cell whose
			// entry maps elsewhere is pointed at the new index, and each change reduces the count
			// by one.
			if (remaining > 0)
			{
				for (int sheetIndex = this.workbook.Worksheets.Count - 1; sheetIndex > -1; sheetIndex--)
				{
					this.cells = this.workbook.Worksheets[sheetIndex].Cells;
					RowStore rowStore = this.cells.GetRowStore();
					ICellEnumerator rowCursor = rowStore.CreateCursor();
					int index;
					while ((index = rowCursor.MoveNext()) >= 0)
					{
						RowData row = rowStore.GetRow(index);
						if (row.Count > 0 && !row.IsEmpty())
						{
							ICellEnumerator cellCursor = row.CreateCursor();
							while ((index = cellCursor.MoveNext()) >= 0)
							{
								if (row.GetCellType(index) == CellValueType2.SharedString)
								{
									// For shared-string cells this value serves as the entry
									// index.
									int entryIndex = row.GetCellStyleId(index);
									if (entryIndex != this.stringMap[entryIndex])
									{
										row.SwapCells(index, this.stringMap[entryIndex]);
										remaining--;
										if (remaining == 0)
										{
											break;
										}
									}
								}
							}
							if (remaining == 0)
							{
								break;
							}
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Applies to one column the same remapping and flag narrowing used for the default column.
		/// </summary>
		private void ProcessColumn(Aspose.Cells.Column column)
		{
			int columnStyle = column.GetStyleIndex();
			if (this.remapStyles && columnStyle > this.styleMapThreshold)
			{
				columnStyle = this.styleMap[columnStyle];
				column.SetStyleIndex(columnStyle);
			}
			if (this.checkStyleFlags && columnStyle > -1)
			{
				int flags = (int)this.styleFlags[columnStyle];
				if (this.noPrimaryFlags)
				{
					this.noPrimaryFlags = ((flags & 5) == 0);
				}
				if (this.noSecondaryFlags)
				{
					this.noSecondaryFlags = ((flags & 10) == 0);
				}
			}
		}

		/// <summary>
		/// Resolves and remaps the row style and updates the pending flag bits. A remapped style
		/// other than 15 on a row with no defined style makes cells fall back as if the row used
		/// 15. A row that does not follow the previous one directly restarts pendingFlags; a
		/// consecutive row shifts them left by two, so 0b0011 becomes 0b1100.
		/// </summary>
		private void StartRow()
		{
			this.rowStyleIndex = -1;
			if (this.remapStyles)
			{
				this.rowStyleIndex = this.currentRow.Count2();
				if (this.rowStyleIndex > this.styleMapThreshold)
				{
					this.rowStyleIndex = this.styleMap[this.rowStyleIndex];
					this.currentRow.SetCount(this.rowStyleIndex);
					if (this.rowStyleIndex != 15)
					{
						if (!Aspose.Cells.Row.IsStyleDefined(this.currentRow))
						{
							this.rowStyleIndex = 15;
						}
					}
				}
			}
			if (this.trackRowFlags)
			{
				if (this.currentRow.Capacity() != this.lastRowIndex + 1)
				{
					this.lastRowIndex = this.currentRow.Capacity();
					this.previousRow = null;
					if (this.defaultFlags != 0)
					{
						// A row holding every column starts with no pending bits. Otherwise only
						// the default's bits 4 and 8 carry over; both are forced on for rows after
						// row 0 when the defaults have bit 1 but not bit 4.
						if (this.currentRow.Count == this.columnCount)
						{
							this.pendingFlags = 0;
						}
						else
						{
							this.pendingFlags = this.defaultFlags;
							this.pendingFlags &= 12;
							if ((this.defaultFlags & 4) == 0 && this.lastRowIndex > 0 && (this.defaultFlags & 1) != 0)
							{
								this.pendingFlags |= 12;
							}
						}
					}
					else
					{
						this.pendingFlags = 0;
					}
				}
				else
				{
					this.lastRowIndex++;
					this.pendingFlags <<= 2;
				}
				// Once all four low bits are set, further style flags cannot change anything, so
				// lookups are skipped.
				if ((this.pendingFlags & 15) != 15)
				{
					if (this.rowStyleIndex < 0)
					{
						this.rowStyleIndex = Aspose.Cells.Row.GetStyleIndex(this.currentRow);
					}
					this.AddFlags(this.rowStyleIndex);
				}
			}
		}

		/// <summary>
		/// Pending bit 8 marks the previous row collapsed. The current row's flag byte is cleared
		/// of its hidden and collapsed bits and rewritten, with hidden from bit 4 and collapsed
		/// from bit 2. This write happens only when one of those two bits is pending; otherwise the
		/// row keeps its stored byte. The row then becomes previousRow.
		/// </summary>
		private void FinishRow()
		{
			if (this.checkStyleFlags)
			{
				if ((this.pendingFlags & 8) != 0 && this.previousRow != null)
				{
					byte previousFlags = this.previousRow.GetFlags(1);
					if (!CellFormat.ByteIsCollapsedBit(previousFlags))
					{
						this.previousRow.SetFlags(1, CellFormat.ByteWithCollapsedBit(previousFlags, true));
					}
				}
				byte flags = CellFormat.ByteClearHiddenAndCollapsed(this.currentRow.GetFlags(1));
				if ((this.pendingFlags & 6) != 0)
				{
					flags = CellFormat.ByteWithHiddenBit(flags, (this.pendingFlags & 4) != 0);
					flags = CellFormat.ByteWithCollapsedBit(flags, (this.pendingFlags & 2) != 0);
					this.currentRow.SetFlags(1, flags);
				}
				this.previousRow = this.currentRow;
			}
		}

		/// <summary>
		/// Without string compaction only styles are handled. With it, blank and boolean cells get
		/// style handling, shared strings get full handling, and other values become shared strings
		/// when the sheet preserves strings.
		/// </summary>
		private void ProcessCell()
		{
			this.styleIndex = -1;
			if (this.compactStrings)
			{
				switch (this.currentRow.GetCellType(this.position))
				{
				case CellValueType2.Blank:
				case CellValueType2.Boolean:
					this.ProcessCellStyle();
					return;
				case CellValueType2.SharedString:
					break;
				default:
					if (this.preserveString)
					{
						bool remappedValue = false;
						CellValue plainValue = this.currentRow.ReadCell(this.position, this.cellValue, 7);
						this.styleIndex = plainValue.StyleIndex;
						// A negative style means the cell inherits one; only explicit styles are
						// remapped.
						if (this.styleIndex < 0)
						{
							this.ResolveStyleIndex(plainValue.Column);
						}
						else if (this.remapStyles && this.styleIndex > this.styleMapThreshold)
						{
							this.styleIndex = this.styleMap[this.styleIndex];
							plainValue.StyleIndex = this.styleIndex;
							remappedValue = true;
						}
						if (this.trackRowFlags && (this.pendingFlags & 15) != 15)
						{
							this.AddFlags(this.styleIndex);
						}
						// The cell's text is found in or added to the shared table. A use is
						// counted only for entries that existed at construction, since
						// stringUseCounts was sized then.
						TextValue stringValue = this.sharedStrings.GetOrAdd(Aspose.Cells.Cell.GetStringValue(this.cells, this.currentRow, plainValue));
						if (stringValue.Index < this.stringUseCounts.Length)
						{
							this.stringUseCounts[stringValue.Index]++;
						}
						if (plainValue.Type == CellValueType2.Formula)
						{
							// A formula cell turned into a string gives up its formula entry.
							this.cells.formulas.RemoveAt(((CellFormula)plainValue.Value).Index);
						}
						plainValue.Type = CellValueType2.SharedString;
						plainValue.Value = stringValue;
						if (remappedValue)
						{
							this.currentRow.WriteCell(this.position, plainValue, 6);
							return;
						}
						this.currentRow.SetCell(this.position, plainValue);
						return;
					}
					this.ProcessCellStyle();
					return;
				}
				CellValue value = null;
				bool remapped = false;
				TextValue text;
				int entryIndex;
				// Without remapping or tracking, the entry index is read directly and passed
				// through stringMap, since an earlier cell may already have moved that entry.
				if (this.remapStyles || this.trackRowFlags)
				{
					value = this.currentRow.ReadCell(this.position, this.cellValue, 7);
					this.styleIndex = value.StyleIndex;
					if (this.remapStyles && this.styleIndex > this.styleMapThreshold)
					{
						this.styleIndex = this.styleMap[this.styleIndex];
						value.StyleIndex = this.styleIndex;
						remapped = true;
					}
					if (this.trackRowFlags && (this.pendingFlags & 15) != 15)
					{
						if (this.styleIndex < 0)
						{
							this.ResolveStyleIndex(value.Column);
						}
						this.AddFlags(this.styleIndex);
					}
					text = (TextValue)value.Value;
					entryIndex = text.Index;
				}
				else
				{
					entryIndex = this.currentRow.GetCellStyleId(this.position);
					text = this.sharedStrings.entries[this.stringMap[entryIndex]];
				}
				// Rich text without raw runs is replaced using the font of the cell's effective
				// style. That style is resolved from the cell, then the row, then the column, and
				// finally style 15.
				if (text.IsRichText)
				{
					RichTextString richText = (RichTextString)text;
					if (!richText.HasFormatRuns())
					{
						if (value == null)
						{
							this.styleIndex = this.currentRow.FindCellIndex(this.position);
						}
						if (this.styleIndex < 0)
						{
							if (this.rowStyleIndex < 0)
							{
								this.rowStyleIndex = Aspose.Cells.Row.GetStyleIndex(this.currentRow);
							}
							if (this.rowStyleIndex == 15)
							{
								this.styleIndex = this.cells.GetColumnStyleIndex((value == null) ? this.currentRow.FindIndex(this.position) : value.Column);
								if (this.styleIndex < 0)
								{
									this.styleIndex = 15;
								}
							}
							else
							{
								this.styleIndex = this.rowStyleIndex;
							}
						}
						text = this.sharedStrings.ReplaceRichText(richText, this.styles[this.styleIndex].Font.GetFontIndex(), this.workbook.Worksheets);
						// When ReplaceRichText returns another entry, the cell is pointed at it
						// and stringMap records the move, so later cells that read the old index
						// follow it. Clearing remapped stops SetRange from writing the style a
						// second time.
						if (text.Index != richText.Index)
						{
							if (remapped)
							{
								this.currentRow.WriteCell(this.position, value, 6);
								remapped = false;
							}
							else
							{
								this.currentRow.SwapCells(this.position, text.Index);
							}
							this.stringMap[entryIndex] = text.Index;
						}
					}
				}
				if (remapped)
				{
					this.currentRow.SetRange(this.position, value.StyleIndex);
				}
				this.stringUseCounts[text.Index]++;
				return;
			}
			this.ProcessCellStyle();
		}

		/// <summary>
		/// Sets styleIndex for a cell with no style of its own. A row style of 15 defers to the
		/// column style, and to 15 when the column has none; any other row style wins. For example,
		/// row 15 with column -1 gives 15, and row 22 gives 22.
		/// </summary>
		private void ResolveStyleIndex(int column)
		{
			if (this.rowStyleIndex < 0)
			{
				this.rowStyleIndex = Aspose.Cells.Row.GetStyleIndex(this.currentRow);
			}
			if (this.rowStyleIndex == 15)
			{
				this.styleIndex = this.cells.GetColumnStyleIndex(column);
				if (this.styleIndex < 0)
				{
					this.styleIndex = 15;
					return;
				}
			}
			else
			{
				this.styleIndex = this.rowStyleIndex;
			}
		}

		/// <summary>
		/// With tracking, the cell is read so an inherited style can be resolved before its flags
		/// are added. Otherwise the style is only remapped in place.
		/// </summary>
		private void ProcessCellStyle()
		{
			if (this.trackRowFlags)
			{
				CellValue value = this.currentRow.ReadCell(this.position, this.cellValue, 3);
				this.styleIndex = value.StyleIndex;
				if (this.styleIndex < 0)
				{
					this.ResolveStyleIndex(value.Column);
				}
				else if (this.remapStyles && this.styleIndex > this.styleMapThreshold)
				{
					this.styleIndex = this.styleMap[this.styleIndex];
					this.currentRow.SetRange(this.position, this.styleIndex);
				}
				this.AddFlags(this.styleIndex);
				return;
			}
			if (this.remapStyles)
			{
				this.styleIndex = this.currentRow.FindCellIndex(this.position);
				if (this.styleIndex > this.styleMapThreshold)
				{
					this.styleIndex = this.styleMap[this.styleIndex];
					this.currentRow.SetRange(this.position, this.styleIndex);
				}
			}
		}

		/// <summary>
		/// ORs the style's flag byte into pendingFlags; the index must be a valid, non-negative
		/// entry of styleFlags.
		/// </summary>
		private void AddFlags(int style)
		{
			this.pendingFlags |= (int)this.styleFlags[style];
		}
	}
}
