/*
 * Serializes one pivot table's data into binary records in a memory buffer, then hands the filled
 * buffer to PivotSerializer.WritePart under a given name. Write() emits a fixed order: table info,
 * a source block chosen by source type, pivot fields, source records, header records and a closing
 * 180 record. Nested collections mostly follow one pattern: a count record, the records for each
 * entry, then an end record. The count and end records are skipped when the collection is null or
 * empty. Every helper writes to the stream it is given, and Write() passes them the shared buffer.
 */
using System.IO;
using System.Collections;
using Aspose.Cells.Pivot;
using App.Records;
using BiffRecords;
using RangeModels;

namespace PivotTableWriting
{
	internal class PivotTableWriter
	{
		/// <summary>
		/// Supplies every record's content; when null, Write() adds nothing to the buffer.
		/// </summary>
		private PivotTableData pivotTableData;

		/// <summary>
		/// Created in the constructor and filled by Write(); Write(name, stream) closes it and sets
		/// it to null, so that call can succeed only once per instance.
		/// </summary>
		private MemoryStream buffer;

		private PivotSerializer serializer;

		internal PivotTableWriter(PivotSerializer serializer, PivotTableData pivotTableData)
		{
			this.serializer = serializer;
			this.pivotTableData = pivotTableData;
			this.buffer = new MemoryStream();
		}

		/// <summary>
		/// Records are built first so WritePart receives a complete buffer. With null pivot data,
		/// WritePart still runs, but with an empty buffer.
		/// </summary>
		internal void Write(string name, BiffStream stream)
		{
			this.Write();
			PivotSerializer.WritePart(name, this.buffer, stream);
			this.buffer.Close();
			this.buffer = null;
		}

		internal void Write()
		{
			if (this.pivotTableData == null)
			{
				return;
			}
			// The table info record comes before everything else, and the 180 record after the
			// header records ends the part.
			new PivotTableInfoRecord(this.pivotTableData).WriteTo(this.buffer);
			this.WriteSourceBlock(this.buffer);
			this.WritePivotFields(this.buffer);
			this.WriteSourceRecords(this.buffer);
			this.WriteHeaderRecords(this.buffer);
			new BinaryRecord(180).WriteTo(this.buffer);
		}

		internal void WriteHeaderRecords(MemoryStream output)
		{
			new PivotHeaderRecord().WriteTo(output);
			new PivotCacheInfoRecord(this.pivotTableData).WriteTo(output);
			new BinaryRecord(1067).WriteTo(output);
			new BinaryRecord(36).WriteTo(output);
		}

		internal void WritePivotFields(MemoryStream output)
		{
			// With no fields, neither the 181 count record nor the 182 end record is written.
			if (this.pivotTableData.fields != null && this.pivotTableData.fields.Count != 0)
			{
				// The count equals the number of field blocks that follow. For example, with 3
				// fields: 181(3), three blocks each ending in 184, then 182.
				new BinaryRecord(181, this.pivotTableData.fields.Count).WriteTo(output);
				FilterField field = null;
				for (int i = 0; i < this.pivotTableData.fields.Count; i++)
				{
					// Entries must be FilterField instances; any other type makes this cast throw.
					field = (FilterField)this.pivotTableData.fields[i];
					new PivotFieldRecord(field).WriteTo(output);
					// Fields with isGroupField set skip the filter flags, the item indexes and the 190
					// end record, but they still get the range block and the final 184 record.
					if (!field.isGroupField)
					{
						new FilterFlagsRecord(field).WriteTo(output);
						this.WriteItemIndexes(field, output);
						new BinaryRecord(190).WriteTo(output);
					}
					// The range block is independent of the discrete groups, so a field can carry
					// both, range first.
					if (field.rangeGrouping != null)
					{
						this.WriteSxRange(field, output);
					}
					if (field.discreteGroups != null && field.discreteGroups.Count != 0)
					{
						// Wraps each discrete group's selection in a 253 count and a 254 end, the
						// same shape as the other lists.
						new BinaryRecord(253, field.discreteGroups.Count).WriteTo(output);
						for (int j = 0; j < field.discreteGroups.Count; j++)
						{
							this.WritePivotItems((RangeReference)field.discreteGroups[j], output);
						}
						new BinaryRecord(254).WriteTo(output);
					}
					new BinaryRecord(184).WriteTo(output);
				}
				new BinaryRecord(182).WriteTo(output);
			}
		}

		internal void WriteSxRange(FilterField field, MemoryStream output)
		{
			// Only called when rangeGrouping is set, so sxRng is not null here.
			SxRng sxRng = field.rangeGrouping;
			new SxRangeRecord(sxRng).WriteTo(output);
			if (field.isGroupField)
			{
				// For a field with isGroupField set, the ranges are written as a 225 count record, one
				// 26 record per entry, and a 226 end record; without entries, an empty range
				// record closed by 224 takes their place.
				if (sxRng.sourceItemGroups != null && sxRng.sourceItemGroups.Count != 0)
				{
					new BinaryRecord(225, sxRng.sourceItemGroups.Count).WriteTo(output);
					for (int i = 0; i < sxRng.sourceItemGroups.Count; i++)
					{
						// Entries are stored as boxed ints; any other element type makes this
						// unboxing cast throw.
						new BinaryRecord(26, (int)sxRng.sourceItemGroups[i]).WriteTo(output);
					}
					new BinaryRecord(226).WriteTo(output);
				}
				else
				{
					new SxRngEmptyRecord(sxRng).WriteTo(output);
					new BinaryRecord(224).WriteTo(output);
				}
				// Group items are written only for fields with isGroupField set, after the source
				// groups or the empty range record.
				this.WriteSxRangeItems(sxRng, output);
			}
			// Closes the range block in both branches, so every SxRangeRecord is matched by one
			// 220.
			new BinaryRecord(220).WriteTo(output);
		}

		internal void WriteSxRangeItems(SxRng sxRng, MemoryStream output)
		{
			if (sxRng.groupItems != null && sxRng.groupItems.Count != 0)
			{
				new BinaryRecord(221, sxRng.groupItems.Count).WriteTo(output);
				for (int i = 0; i < sxRng.groupItems.Count; i++)
				{
					// The factory picks the record type from each cache item, so the items in one
					// list may produce different record kinds.
					ValueRecordFactory.GetInstance().CreateRecord((CacheItem)sxRng.groupItems[i]).WriteTo(output);
				}
				new BinaryRecord(222).WriteTo(output);
			}
		}

		internal void WriteItemIndexes(FilterField field, MemoryStream output)
		{
			// Unlike the other lists, no count or end record surrounds these items; the caller's
			// 190 record follows directly.
			if (field.items != null && field.items.Count != 0)
			{
				for (int i = 0; i < field.items.Count; i++)
				{
					ValueRecordFactory.GetInstance().CreateRecord((CacheItem)field.items[i]).WriteTo(output);
				}
			}
		}

		internal void WritePivotItems(RangeReference reference, MemoryStream output)
		{
			// The selection record and the closing 256 are written even when the reference has no
			// areas.
			new RangeSelectionRecord(reference).WriteTo(output);
			PivotItemList areas = reference.GetAreas();
			if (areas != null && areas.Count != 0)
			{
				RangeArea area = null;
				// Two areas give 257(2), then area record and 260, area record and 260, then 258,
				// and finally 256.
				new BinaryRecord(257, areas.Count).WriteTo(output);
				for (int i = 0; i < areas.Count; i++)
				{
					area = areas[i];
					new RangeAreaRecord(area).WriteTo(output);
					new BinaryRecord(260).WriteTo(output);
				}
				new BinaryRecord(258).WriteTo(output);
			}
			new BinaryRecord(256).WriteTo(output);
		}

		internal void WriteSourceRecords(MemoryStream output)
		{
			// With no source blocks, neither the 243 count nor the 244 end record is written.
			if (this.pivotTableData.sourceBlocks != null && this.pivotTableData.sourceBlocks.Count != 0)
			{
				new BinaryRecord(243, this.pivotTableData.sourceBlocks.Count).WriteTo(output);
				PivotSourceBlock block = null;
				for (int i = 0; i < this.pivotTableData.sourceBlocks.Count; i++)
				{
					block = this.pivotTableData.sourceBlocks[i];
					new PivotSourceRecord(block).WriteTo(output);
					// A block's group set is written before its range references, and each block
					// closes with 246 whatever it holds.
					if (block.groupSet != null)
					{
						this.WriteGroupItems(block.groupSet, output);
					}
					if (block.rangeReferences != null && block.rangeReferences.Count != 0)
					{
						for (int j = 0; j < block.rangeReferences.Count; j++)
						{
							this.WritePivotItems(block.rangeReferences[j], output);
						}
					}
					new BinaryRecord(246).WriteTo(output);
				}
				new BinaryRecord(244).WriteTo(output);
			}
		}

		internal void WriteGroupItems(PivotGroupSet groupSet, MemoryStream output)
		{
			new GroupSetRecord(groupSet, true).WriteTo(output);
			new GroupRecord(groupSet).WriteTo(output);
			GroupItemRecord groupItemRecord = null;
			BinaryRecord groupEndRecord = null;
			BinaryRecord indexEndRecord = null;
			GroupIndexRecord groupIndexRecord = null;
			PivotGroup group = null;
			ArrayList indexes = null;
			// groupSet.groups and each group's itemIndexes are used without null checks, so both
			// must be present.
			for (int i = 0; i < groupSet.groups.Count; i++)
			{
				group = (PivotGroup)groupSet.groups[i];
				groupItemRecord = new GroupItemRecord(group);
				groupItemRecord.WriteTo(output);
				indexes = group.itemIndexes;
				for (int j = 0; j < indexes.Count; j++)
				{
					// Each index is followed by its own 383 record. For example, indexes {4, 7}
					// give index 4, 383, index 7, 383, then 252 for the group.
					groupIndexRecord = new GroupIndexRecord((int)indexes[j]);
					groupIndexRecord.WriteTo(output);
					indexEndRecord = new BinaryRecord(383);
					indexEndRecord.WriteTo(output);
				}
				groupEndRecord = new BinaryRecord(252);
				groupEndRecord.WriteTo(output);
			}
			// After all groups, 250 and then 248 close the group set opened by GroupSetRecord.
			new BinaryRecord(250).WriteTo(output);
			new BinaryRecord(248).WriteTo(output);
		}

		internal void WriteSourceBlock(MemoryStream output)
		{
			PivotSourceInfoRecord sourceInfoRecord = new PivotSourceInfoRecord(this.pivotTableData);
			sourceInfoRecord.WriteTo(output);
			// Source types other than these two get only the info record and the closing 186.
			switch (this.pivotTableData.sourceType)
			{
			case Aspose.Cells.Pivot.PivotTableSourceType.Consilidation:
				this.WriteConsolidationSource(output);
				break;
			case Aspose.Cells.Pivot.PivotTableSourceType.ListDatabase:
				this.WriteWorksheetSource(output);
				break;
			}
			new BinaryRecord(186).WriteTo(output);
		}

		internal void WriteWorksheetSource(MemoryStream output)
		{
			// The first worksheet source takes precedence over the raw bytes in rawSourceRecord; when
			// neither is present, no source record and no 188 end record are written.
			if (this.pivotTableData.worksheetSources != null && this.pivotTableData.worksheetSources.Length != 0)
			{
				// Only the first entry is written; any further worksheet sources are ignored here.
				new WorksheetSourceRecord(this.pivotTableData.worksheetSources[0]).WriteTo(output);
				new BinaryRecord(188).WriteTo(output);
				return;
			}
			if (this.pivotTableData.rawSourceRecord != null)
			{
				new RawDataRecord(this.pivotTableData).WriteTo(output);
				new BinaryRecord(188).WriteTo(output);
			}
		}

		internal void WriteConsolidationSource(MemoryStream output)
		{
			new ConsolidationSourceRecord(this.pivotTableData).WriteTo(output);
			this.WriteSourceNames(output);
			this.WriteSourceIndexes(output);
			// Names and then indexes are written before 208 closes the consolidation source;
			// either list may be empty and omitted.
			new BinaryRecord(208).WriteTo(output);
		}

		internal void WriteSourceNames(MemoryStream output)
		{
			if (this.pivotTableData.pageItemNames != null && this.pivotTableData.pageItemNames.Length != 0)
			{
				// The count uses the full outer length, including inner arrays that are then
				// skipped. For example, [["a"], []] writes 209(2) but only one 211 group.
				new BinaryRecord(209, this.pivotTableData.pageItemNames.Length).WriteTo(output);
				for (int i = 0; i < this.pivotTableData.pageItemNames.Length; i++)
				{
					string[] array = this.pivotTableData.pageItemNames[i];
					if (array.Length != 0)
					{
						// Each name gets its own 214 end record, and 212 closes the inner array.
						new BinaryRecord(211, array.Length).WriteTo(output);
						for (int j = 0; j < array.Length; j++)
						{
							new SourceNameCharRecord(array[j]).WriteTo(output);
							new BinaryRecord(214).WriteTo(output);
						}
						new BinaryRecord(212).WriteTo(output);
					}
				}
				new BinaryRecord(210).WriteTo(output);
			}
		}

		internal void WriteSourceIndexes(MemoryStream output)
		{
			if (this.pivotTableData.pageItemIndexes != null && this.pivotTableData.pageItemIndexes.Length != 0)
			{
				// Each index entry is written with its source record and followed by 218; 216
				// closes the list.
				new BinaryRecord(215, this.pivotTableData.pageItemIndexes.Length).WriteTo(output);
				for (int i = 0; i < this.pivotTableData.pageItemIndexes.Length; i++)
				{
					// Indexes into worksheetSources by the position in pageItemIndexes, so worksheetSources must hold
					// at least as many entries as pageItemIndexes or this throws.
					new SourceIndexRecord(this.pivotTableData.pageItemIndexes[i], this.pivotTableData.worksheetSources[i]).WriteTo(output);
					new BinaryRecord(218).WriteTo(output);
				}
				new BinaryRecord(216).WriteTo(output);
			}
		}
	}
}
