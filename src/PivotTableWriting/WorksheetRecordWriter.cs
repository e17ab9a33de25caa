/*
 * Turns one worksheet into a stream of binary records, writes that stream as a named part, and
 * keeps nothing once the part is handed on. The public Write stores the sheet's part info, and the
 * private Write appends records to an in-memory buffer in a fixed order. That order runs from
 * sheet properties and views through columns, cell data, filters, formatting, page setup and
 * relationship-based records, ending with slicers. PivotSerializer.WritePart then copies the
 * buffer to the output. Each section helper writes nothing when its source is null or empty, and
 * most wrap their contents in matching opening and closing records. The helpers share the buffer,
 * the stored sheet info, the workbook, and the context's cell format index map.
 */
using System;
using System.Collections;
using System.IO;
using Aspose.Cells;
using App.Formatting.Tokens;
using App.Layout;
using BiffRecords;
using App.Records;
namespace PivotTableWriting;

internal class WorksheetRecordWriter
{
	/// <summary>
	/// Supplies the workbook and the cell format index map (cellFormats.cellFormatIndexes) that
	/// column, row and cell records use to turn styles into indexes.
	/// </summary>
	private PackageWriteContext context;

	private Workbook workbook;

	/// <summary>
	/// Every record of the sheet is appended here; it is created in the constructor, then closed
	/// and set to null once the part is handed on, so an instance writes one part.
	/// </summary>
	private MemoryStream buffer;

	private PivotSerializer serializer;

	/// <summary>
	/// Set at the start of each public Write call, before any section is built; the helpers read
	/// the worksheet, drawings, hyperlinks and relationship data from it.
	/// </summary>
	private SheetPartInfo sheetInfo;

	internal WorksheetRecordWriter(PivotSerializer serializer, PackageWriteContext context)
	{
		this.context = context;
		this.serializer = serializer;
		workbook = context.workbook;
		buffer = new MemoryStream();
	}

	/// <summary>
	/// The order matters: sheetInfo must be stored before records are built, the buffer is complete
	/// only after Write returns, and WritePart must run before the buffer is closed.
	/// </summary>
	internal void Write(SheetPartInfo sheetInfo, string partName, BiffStream output)
	{
		this.sheetInfo = sheetInfo;
		Write();
		PivotSerializer.WritePart(partName, buffer, output);
		buffer.Close();
		buffer = null;
	}

	private void Write()
	{
		Worksheet worksheet = sheetInfo.worksheet;
		// Records 129 and 130 bracket everything written for the sheet; the sections between
		// follow a fixed order, and optional ones are skipped by the guards below or inside their
		// helpers.
		BinaryRecord beginSheet = new BinaryRecord(129);
		beginSheet.WriteTo(buffer);
		SheetPropertiesRecord sheetProperties = new SheetPropertiesRecord();
		sheetProperties.SetData(worksheet);
		sheetProperties.WriteTo(buffer);
		WriteSheetViews();
		WriteSheetFormat(worksheet, workbook);
		WriteColumns();
		WriteSheetData();
		// The record is built from worksheet.Protection, but it is written only when
		// GetWrittenProtection returns a value.
		if (sheetInfo.worksheet.GetWrittenProtection() != null)
		{
			new SheetProtectionRecord(worksheet.Protection).WriteTo(buffer);
		}
		WriteScenarios();
		if (worksheet.HasAutofilter)
		{
			WriteAutoFilter(worksheet.AutoFilter, buffer);
		}
		WriteCustomViews();
		if (worksheet.Cells.GetMergedAreas() != null && worksheet.Cells.GetMergedAreas().Count != 0)
		{
			WriteMergedCells(worksheet);
		}
		if (worksheet.conditionalFormattings != null && worksheet.ConditionalFormattings.Count != 0)
		{
			WriteConditionalFormattings(worksheet);
		}
		if (worksheet.Validations.Count != 0)
		{
			WriteValidations(worksheet);
		}
		if (sheetInfo.hyperlinks != null && sheetInfo.hyperlinks.Count > 0)
		{
			WriteHyperlinks();
		}
		// Called unconditionally for the sheet; it writes nothing when the setup is null and both
		// break collections are null or empty.
		WritePageSetup(worksheet.PageSetup, sheetInfo.printerSettingsId, worksheet.HorizontalPageBreaks, worksheet.VerticalPageBreaks);
		// The next four records each carry only a relationship id and are written only when that
		// id is non-null.
		if (sheetInfo.drawing.relationshipId != null)
		{
			StringRecord drawingRecord = new StringRecord(sheetInfo.drawing.relationshipId);
			drawingRecord.WriteTo(buffer);
		}
		if (sheetInfo.legacyDrawing.relationshipId != null)
		{
			LegacyDrawingRecord legacyDrawingRecord = new LegacyDrawingRecord(sheetInfo.legacyDrawing.relationshipId);
			legacyDrawingRecord.WriteTo(buffer);
		}
		if (sheetInfo.headerFooterLegacyDrawing.relationshipId != null)
		{
			LegacyDrawingHeaderFooterRecord legacyDrawingFooterRecord = new LegacyDrawingHeaderFooterRecord(sheetInfo.headerFooterLegacyDrawing.relationshipId);
			legacyDrawingFooterRecord.WriteTo(buffer);
		}
		if (sheetInfo.backgroundId != null)
		{
			BackgroundPictureRecord backgroundRecord = new BackgroundPictureRecord(sheetInfo.backgroundId);
			backgroundRecord.WriteTo(buffer);
		}
		// These helpers read sheetInfo.oleObjects, controls and tablePartIds through Count without
		// a null check, so those collections must be present even when empty.
		WriteOleObjects();
		WriteControls();
		WriteTableParts();
		WriteExtendedConditionalFormattings();
		WriteSlicers();
		BinaryRecord endSheet = new BinaryRecord(130);
		endSheet.WriteTo(buffer);
	}

	/// <summary>
	/// Writes nothing for a null or empty collection. Otherwise each scenario becomes an opening
	/// record, then one record per input cell, then an end marker from WriteVarIntTo, and a second
	/// WriteVarIntTo marker closes the list.
	/// </summary>
	private void WriteScenarios()
	{
		Worksheet worksheet = sheetInfo.worksheet;
		ScenarioCollection scenarios = worksheet.scenarioCollection_0;
		if (scenarios == null || scenarios.Count == 0)
		{
			return;
		}
		BeginScenariosRecord beginScenarios = new BeginScenariosRecord(scenarios);
		beginScenarios.WriteTo(buffer);
		foreach (Scenario item in scenarios)
		{
			BeginScenarioRecord scenarioRecord = new BeginScenarioRecord(item);
			scenarioRecord.WriteTo(buffer);
			foreach (ScenarioInputCell inputCell in item.InputCells)
			{
				ScenarioInputCellRecord inputCellRecord = new ScenarioInputCellRecord(inputCell);
				inputCellRecord.WriteTo(buffer);
			}
			BinaryRecord.WriteVarIntTo(503, buffer);
		}
		BinaryRecord.WriteVarIntTo(501, buffer);
	}

	/// <summary>
	/// Each view repeats the sheet layout in small: an opening record, optional panes and
	/// selections, the same WritePageSetup used for the sheet, then record 424. Records 422 and 425
	/// wrap the list.
	/// </summary>
	private void WriteCustomViews()
	{
		Worksheet worksheet = sheetInfo.worksheet;
		if (worksheet.customViews == null || worksheet.customViews.Count == 0)
		{
			return;
		}
		BinaryRecord beginViews = new BinaryRecord(422);
		beginViews.WriteTo(buffer);
		foreach (CustomView item in worksheet.customViews)
		{
			BeginCustomViewRecord viewRecord = new BeginCustomViewRecord(item);
			viewRecord.WriteTo(buffer);
			if (item.panes != null)
			{
				WritePanes(item.panes, item.ArePanesFrozen());
			}
			if (item.selections != null)
			{
				WriteSelections(item.selections);
			}
			WritePageSetup(item.pageSetup, item.printerSettingsId, item.horizontalPageBreaks, item.verticalPageBreaks);
			BinaryRecord endView = new BinaryRecord(424);
			endView.WriteTo(buffer);
		}
		BinaryRecord endViews = new BinaryRecord(425);
		endViews.WriteTo(buffer);
	}

	/// <summary>
	/// Runs only when the collection reports extension conditions; the section sits inside a
	/// PivotHeaderRecord, with record 1135 at the start and records 1136 and 36 at the end.
	/// </summary>
	private void WriteExtendedConditionalFormattings()
	{
		Worksheet worksheet = sheetInfo.worksheet;
		if (!worksheet.ConditionalFormattings.HasExtensionConditions())
		{
			return;
		}
		new PivotHeaderRecord().WriteTo(buffer);
		new BinaryRecord(1135).WriteTo(buffer);
		for (int i = 0; i < worksheet.ConditionalFormattings.Count; i++)
		{
			FormatConditionCollection formatConditionCollection = worksheet.ConditionalFormattings[i];
			// Collections without extension conditions are left out here; each kept collection
			// writes all of its conditions, not only the extended ones.
			if (!formatConditionCollection.HasExtensionConditions(bool_0: true))
			{
				continue;
			}
			ConditionalFormattingsRecord beginFormatting = new ConditionalFormattingsRecord();
			beginFormatting.Serialize(formatConditionCollection);
			beginFormatting.WriteTo(buffer);
			for (int j = 0; j < formatConditionCollection.Count; j++)
			{
				FormatCondition condition = formatConditionCollection[j];
				ConditionalFormatRecord beginRule = new ConditionalFormatRecord();
				beginRule.Serialize(condition);
				beginRule.WriteTo(buffer);
				// Only colour scales, data bars and icon sets get a body; any other type writes
				// its rule record and the 1049 end record with nothing between them.
				switch (condition.Type)
				{
				case FormatConditionType.ColorScale:
					WriteExtendedColorScale(condition);
					break;
				case FormatConditionType.DataBar:
					WriteExtendedDataBar(condition);
					break;
				case FormatConditionType.IconSet:
					WriteExtendedIconSet(condition);
					break;
				}
				BinaryRecord endRule = new BinaryRecord(1049);
				endRule.WriteTo(buffer);
			}
			BinaryRecord endFormatting = new BinaryRecord(1047);
			endFormatting.WriteTo(buffer);
		}
		BinaryRecord endFormattings = new BinaryRecord(1136);
		endFormattings.WriteTo(buffer);
		BinaryRecord endExtension = new BinaryRecord(36);
		endExtension.WriteTo(buffer);
	}

	/// <summary>
	/// Keeps relationships whose type equals the slicer relationship URI exactly. Nothing is
	/// written when relationships is null or no entry matches, so the wrapper records never appear
	/// empty.
	/// </summary>
	private void WriteSlicers()
	{
		ArrayList relationships = sheetInfo.relationships;
		if (relationships == null)
		{
			return;
		}
		int count = relationships.Count;
		ArrayList slicers = new ArrayList();
		for (int i = 0; i < count; i++)
		{
			PartRelationship relationship = (PartRelationship)relationships[i];
			if (relationship.type.Equals("http://schemas.microsoft.com/office/2007/relationships/slicer"))
			{
				slicers.Add(relationship);
			}
		}
		int slicerCount = slicers.Count;
		if (slicerCount <= 0)
		{
			return;
		}
		new PivotHeaderRecord().WriteTo(buffer);
		new BinaryRecord(1079).WriteTo(buffer);
		for (int num = 0; num < slicerCount; num++)
		{
			PartRelationship relationship = (PartRelationship)slicers[num];
			// Each slicer is written as its relationship id followed by record 1082, in the order
			// the relationships were listed.
			PivotDisplayNameRecord slicerRecord = new PivotDisplayNameRecord(relationship.id);
			slicerRecord.WriteTo(buffer);
			BinaryRecord endSlicer = new BinaryRecord(1082);
			endSlicer.WriteTo(buffer);
		}
		BinaryRecord endSlicers = new BinaryRecord(1080);
		endSlicers.WriteTo(buffer);
		BinaryRecord endExtension = new BinaryRecord(36);
		endExtension.WriteTo(buffer);
	}

	/// <summary>
	/// One OleObjectRecord per entry, in list order, between records 638 and 640.
	/// </summary>
	private void WriteOleObjects()
	{
		ArrayList oleObjects = sheetInfo.oleObjects;
		int count = oleObjects.Count;
		if (count == 0)
		{
			return;
		}
		BinaryRecord beginObjects = new BinaryRecord(638);
		beginObjects.WriteTo(buffer);
		for (int i = 0; i < oleObjects.Count; i++)
		{
			OleObjectInfo oleObject = (OleObjectInfo)oleObjects[i];
			OleObjectRecord objectRecord = new OleObjectRecord(oleObject);
			objectRecord.WriteTo(buffer);
		}
		BinaryRecord endObjects = new BinaryRecord(640);
		endObjects.WriteTo(buffer);
	}

	/// <summary>
	/// One record per control entry, in list order, between records 643 and 645.
	/// </summary>
	private void WriteControls()
	{
		if (sheetInfo.controls.Count == 0)
		{
			return;
		}
		BinaryRecord beginControls = new BinaryRecord(643);
		beginControls.WriteTo(buffer);
		ArrayList controls = sheetInfo.controls;
		for (int i = 0; i < controls.Count; i++)
		{
			NameSource image = (NameSource)controls[i];
			NameHashBlock controlRecord = new NameHashBlock(image);
			controlRecord.WriteTo(buffer);
		}
		BinaryRecord endControls = new BinaryRecord(645);
		endControls.WriteTo(buffer);
	}

	private void WriteTableParts()
	{
		int count = sheetInfo.tablePartIds.Count;
		if (count == 0)
		{
			return;
		}
		// The count given to the opening record matches the number of ids written below; for
		// example, two table parts give 660 carrying 2, two TablePartRecords, then 662.
		BinaryRecord beginParts = new BinaryRecord(660, count);
		beginParts.WriteTo(buffer);
		IEnumerator enumerator = sheetInfo.tablePartIds.Values.GetEnumerator();
		while (enumerator.MoveNext())
		{
			string relationshipId = (string)enumerator.Current;
			TablePartRecord partRecord = new TablePartRecord(relationshipId);
			partRecord.WriteTo(buffer);
		}
		BinaryRecord endParts = new BinaryRecord(662);
		endParts.WriteTo(buffer);
	}

	private void WriteSheetFormat(Worksheet worksheet, Workbook workbook)
	{
		SheetFormatRecord formatRecord = new SheetFormatRecord(worksheet, workbook);
		formatRecord.WriteTo(buffer);
	}

	/// <summary>
	/// Static and given its own stream, so it writes wherever the caller points it rather than to
	/// the instance buffer. The filter range record comes first, then one block per filtered
	/// column, then record 162.
	/// </summary>
	internal static void WriteAutoFilter(AutoFilter autoFilter, MemoryStream stream)
	{
		new MergedCellsRecord(autoFilter.GetCellArea()).WriteTo(stream);
		for (int i = 0; i < autoFilter.filterColumns.Count; i++)
		{
			FilterColumn filterColumn = autoFilter.filterColumns[i];
			// Columns of FilterType.None are left out entirely; a type with no case below still
			// gets its begin record and the 164 end record with nothing between them.
			if (filterColumn.FilterType == FilterType.None)
			{
				continue;
			}
			new BeginFilterColumnRecord(filterColumn).WriteTo(stream);
			switch (filterColumn.FilterType)
			{
			case FilterType.ColorFilter:
			{
				ColorFilter colorFilter = (ColorFilter)filterColumn.Filter;
				ColorFilterRecord colorRecord = new ColorFilterRecord();
				colorRecord.SetColorFilter(colorFilter);
				colorRecord.WriteTo(stream);
				break;
			}
			case FilterType.CustomFilters:
			{
				CustomFilterCollection customFilterCollection = (CustomFilterCollection)filterColumn.Filter;
				// The flag is 1 only for an And collection holding more than one filter; for
				// example, And with one filter, or Or with two filters, writes 0.
				int num = 0;
				if (customFilterCollection.And && customFilterCollection.Count > 1)
				{
					num = 1;
				}
				new BinaryRecord(172, num).WriteTo(stream);
				for (int j = 0; j < customFilterCollection.Count; j++)
				{
					CustomFilter customFilter = customFilterCollection[j];
					CustomFilterRecord customRecord = new CustomFilterRecord();
					customRecord.SetCustomFilter(customFilter);
					customRecord.WriteTo(stream);
				}
				new BinaryRecord(173).WriteTo(stream);
				break;
			}
			case FilterType.DynamicFilter:
			{
				DynamicFilter dynamicFilter = (DynamicFilter)filterColumn.Filter;
				DynamicFilterRecord dynamicRecord = new DynamicFilterRecord();
				dynamicRecord.SetDynamicFilter(dynamicFilter);
				dynamicRecord.WriteTo(stream);
				break;
			}
			case FilterType.MultipleFilters:
			{
				MultipleFilterCollection multipleFilterCollection = (MultipleFilterCollection)filterColumn.Filter;
				new BeginFiltersRecord(multipleFilterCollection).WriteTo(stream);
				for (int k = 0; k < multipleFilterCollection.Count; k++)
				{
					object obj = multipleFilterCollection[k];
					// Entries that are not DateTimeGroupItem are cast to string, so the collection
					// may hold only those two kinds of entry.
					if (obj is DateTimeGroupItem)
					{
						DateGroupItem dateGroupRecord = new DateGroupItem();
						dateGroupRecord.SetDateGroupItem((DateTimeGroupItem)obj);
						dateGroupRecord.WriteTo(stream);
					}
					else
					{
						new FilterValueRecord((string)obj).WriteTo(stream);
					}
				}
				new BinaryRecord(166).WriteTo(stream);
				break;
			}
			case FilterType.IconFilter:
			{
				IconFilter iconFilter = (IconFilter)filterColumn.Filter;
				IconFilterRecord iconRecord = new IconFilterRecord();
				iconRecord.SetData(iconFilter);
				iconRecord.WriteTo(stream);
				break;
			}
			case FilterType.Top10:
			{
				Top10Filter top10Filter = (Top10Filter)filterColumn.Filter;
				Top10FilterRecord top10Record = new Top10FilterRecord();
				top10Record.SetData(top10Filter);
				top10Record.WriteTo(stream);
				break;
			}
			}
			new BinaryRecord(164).WriteTo(stream);
		}
		new BinaryRecord(162).WriteTo(stream);
	}

	private void WritePageSetup(PageSetup pageSetup, string printerSettingsId, HorizontalPageBreakCollection horizontalPageBreaks, VerticalPageBreakCollection verticalPageBreaks)
	{
		// Print options, margins, page setup and the header and footer are written before page
		// breaks; this order is kept for the sheet and for every custom view.
		if (pageSetup != null)
		{
			PrintOptionsRecord printOptions = new PrintOptionsRecord(pageSetup);
			printOptions.WriteTo(buffer);
			PageMarginsRecord margins = new PageMarginsRecord(pageSetup);
			margins.WriteTo(buffer);
			PageSetupRecord pageSetupRecord = new PageSetupRecord(pageSetup, printerSettingsId);
			pageSetupRecord.WriteTo(buffer);
			WriteHeaderFooter(pageSetup);
		}
		// Row breaks open with a record built from the whole collection, then one record per
		// break, then 393. Column breaks follow the same pattern ending in 395, reusing the
		// HorizontalPageBreak record class through SetVerticalPageBreaks.
		if (horizontalPageBreaks != null && horizontalPageBreaks.Count > 0)
		{
			BeginRowBreaksRecord beginRowBreaks = new BeginRowBreaksRecord(horizontalPageBreaks);
			beginRowBreaks.WriteTo(buffer);
			for (int i = 0; i < horizontalPageBreaks.Count; i++)
			{
				BiffRecords.HorizontalPageBreak breakRecord = new BiffRecords.HorizontalPageBreak();
				breakRecord.SetHorizontalPageBreak(horizontalPageBreaks[i]);
				breakRecord.WriteTo(buffer);
			}
			BinaryRecord endRowBreaks = new BinaryRecord(393);
			endRowBreaks.WriteTo(buffer);
		}
		if (verticalPageBreaks != null && verticalPageBreaks.Count > 0)
		{
			VerticalPageBreaksRecord beginColumnBreaks = new VerticalPageBreaksRecord(verticalPageBreaks);
			beginColumnBreaks.WriteTo(buffer);
			for (int j = 0; j < verticalPageBreaks.Count; j++)
			{
				BiffRecords.HorizontalPageBreak breakRecord = new BiffRecords.HorizontalPageBreak();
				breakRecord.SetVerticalPageBreaks(verticalPageBreaks[j]);
				breakRecord.WriteTo(buffer);
			}
			BinaryRecord endColumnBreaks = new BinaryRecord(395);
			endColumnBreaks.WriteTo(buffer);
		}
	}

	/// <summary>
	/// The header and footer content is carried by the opening record alone; record 480 closes it
	/// straight after.
	/// </summary>
	private void WriteHeaderFooter(PageSetup pageSetup)
	{
		BeginHeaderFooterRecord headerFooter = new BeginHeaderFooterRecord();
		headerFooter.SetData(pageSetup);
		headerFooter.WriteTo(buffer);
		BinaryRecord endHeaderFooter = new BinaryRecord(480);
		endHeaderFooter.WriteTo(buffer);
	}

	/// <summary>
	/// Each link becomes one record with no wrapper; Write calls this only for a non-empty list.
	/// </summary>
	private void WriteHyperlinks()
	{
		for (int i = 0; i < sheetInfo.hyperlinks.Count; i++)
		{
			SheetHyperlink link = (SheetHyperlink)sheetInfo.hyperlinks[i];
			HyperlinkRecord linkRecord = new HyperlinkRecord();
			linkRecord.SetLink(link);
			linkRecord.WriteTo(buffer);
		}
	}

	/// <summary>
	/// The opening record is built from the whole collection, then one record per validation
	/// follows in index order, closed by record 574.
	/// </summary>
	private void WriteValidations(Worksheet worksheet)
	{
		if (worksheet.Validations.Count == 0)
		{
			return;
		}
		BeginDataValidationsRecord beginValidations = new BeginDataValidationsRecord();
		beginValidations.SetData(worksheet.Validations);
		beginValidations.WriteTo(buffer);
		for (int i = 0; i < worksheet.Validations.Count; i++)
		{
			Validation validation = worksheet.Validations[i];
			DataValidationRecord validationRecord = new DataValidationRecord();
			validationRecord.SetData(validation);
			validationRecord.WriteTo(buffer);
		}
		BinaryRecord endValidations = new BinaryRecord(574);
		endValidations.WriteTo(buffer);
	}

	private void WriteConditionalFormattings(Worksheet worksheet)
	{
		if (worksheet.ConditionalFormattings.Count == 0)
		{
			return;
		}
		// Renumbering runs once before the loop, so every rule record below is built after it.
		worksheet.ConditionalFormattings.RenumberSharedPriorities();
		for (int i = 0; i < worksheet.ConditionalFormattings.Count; i++)
		{
			FormatConditionCollection formatConditionCollection = worksheet.ConditionalFormattings[i];
			// Any collection holding an extension condition is skipped here in full;
			// WriteExtendedConditionalFormattings handles collections that report extension
			// conditions.
			if (formatConditionCollection.CountExtensionConditions(bool_0: false) != 0)
			{
				continue;
			}
			ConditionalFormattingRecord beginFormatting = new ConditionalFormattingRecord();
			beginFormatting.WriteConditions(formatConditionCollection);
			beginFormatting.WriteTo(buffer);
			for (int j = 0; j < formatConditionCollection.Count; j++)
			{
				FormatCondition formatCondition = formatConditionCollection[j];
				BeginConditionalFormatRuleRecord beginRule = new BeginConditionalFormatRuleRecord();
				beginRule.SetData(formatCondition);
				beginRule.WriteTo(buffer);
				// A data bar rule also gets an embedded block: a PivotHeaderRecord, the
				// condition's GUID as the 16 bytes from Guid.ToByteArray, then record 36, all
				// before the rule's 464 end record.
				if (formatCondition.Type == FormatConditionType.IconSet)
				{
					WriteIconSet(formatCondition);
				}
				else if (formatCondition.Type == FormatConditionType.DataBar)
				{
					WriteDataBar(formatCondition);
					new PivotHeaderRecord().WriteTo(buffer);
					Guid guid = formatCondition.GetConditionGuid();
					new GuidDataRecord(guid.ToByteArray()).WriteTo(buffer);
					new BinaryRecord(36).WriteTo(buffer);
				}
				else if (formatCondition.Type == FormatConditionType.ColorScale)
				{
					WriteColorScale(formatCondition);
				}
				BinaryRecord endRule = new BinaryRecord(464);
				endRule.WriteTo(buffer);
			}
			BinaryRecord endFormatting = new BinaryRecord(462);
			endFormatting.WriteTo(buffer);
		}
	}

	private void WriteIconSet(FormatCondition formatCondition)
	{
		IconSet iconSet = formatCondition.IconSet;
		// The false flag here and extended: false on each value set this form apart from
		// WriteExtendedIconSet, which passes true and closes with record 1155 instead of 466.
		BeginIconSetRecord beginIconSet = new BeginIconSetRecord(false);
		beginIconSet.SetData(iconSet);
		beginIconSet.WriteTo(buffer);
		for (int i = 0; i < iconSet.Cfvos.Count; i++)
		{
			ConditionalFormattingValue value = iconSet.Cfvos[i];
			WriteValue(value, extended: false);
		}
		BinaryRecord endIconSet = new BinaryRecord(466);
		endIconSet.WriteTo(buffer);
	}

	private void WriteExtendedIconSet(FormatCondition formatCondition)
	{
		IconSet iconSet = formatCondition.IconSet;
		BeginIconSetRecord beginIconSet = new BeginIconSetRecord(true);
		beginIconSet.SetData(iconSet);
		beginIconSet.WriteTo(buffer);
		for (int i = 0; i < iconSet.Cfvos.Count; i++)
		{
			ConditionalFormattingValue value = iconSet.Cfvos[i];
			WriteValue(value, extended: true);
		}
		// Per-icon records are written only for custom icon sets, and only after all threshold
		// values.
		if (iconSet.IsCustom)
		{
			for (int num = 0; num < iconSet.CfIcons.Count; num++)
			{
				ConditionalFormattingIcon conditionalFormattingIcon = iconSet.CfIcons[num];
				IconSetRecord iconRecord = new IconSetRecord(conditionalFormattingIcon);
				iconRecord.WriteTo(buffer);
			}
		}
		BinaryRecord endIconSet = new BinaryRecord(1155);
		endIconSet.WriteTo(buffer);
	}

	/// <summary>
	/// Every threshold value in the conditional formatting writers passes through here; extended
	/// selects which variant of the value record is built.
	/// </summary>
	private void WriteValue(ConditionalFormattingValue value, bool extended)
	{
		ConditionalFormattingRuleRecord valueRecord = new ConditionalFormattingRuleRecord(value, extended);
		valueRecord.WriteTo(buffer);
	}

	private void WriteDataBar(FormatCondition formatCondition)
	{
		DataBar dataBar = formatCondition.DataBar;
		new BeginDataBarRecord(dataBar, false).WriteTo(buffer);
		WriteValue(dataBar.minCfvo, extended: false);
		WriteValue(dataBar.maxCfvo, extended: false);
		// The classic data bar writes exactly one colour, after its min and max values.
		new ConditionalFormattingColorRecord(dataBar.GetInternalColor(), workbook, false).WriteTo(buffer);
		new BinaryRecord(468).WriteTo(buffer);
	}

	private void WriteExtendedDataBar(FormatCondition formatCondition)
	{
		DataBar dataBar = formatCondition.DataBar;
		new BeginDataBarRecord(dataBar, true).WriteTo(buffer);
		WriteValue(dataBar.minCfvo, extended: true);
		WriteValue(dataBar.maxCfvo, extended: true);
		// Colours are gathered in a fixed order: the border when solid, the negative fill and
		// negative border when their type is Color, and the axis when its position is not None.
		// For example, a solid border plus an axis writes two colour records, border first.
		ArrayList colors = new ArrayList();
		if (dataBar.BarBorder.Type == DataBarBorderType.DataBarBorderSolid)
		{
			colors.Add(dataBar.BarBorder.GetInternalColor());
		}
		if (dataBar.NegativeBarFormat.ColorType == NegativeBarColorType.Color)
		{
			colors.Add(dataBar.NegativeBarFormat.GetInternalColor());
		}
		if (dataBar.NegativeBarFormat.BorderColorType == NegativeBarColorType.Color)
		{
			colors.Add(dataBar.NegativeBarFormat.GetBorderInternalColor());
		}
		if (dataBar.AxisPosition != DataBarAxisPosition.DataBarAxisNone)
		{
			colors.Add(dataBar.GetAxisInternalColor());
		}
		foreach (InternalColor item in colors)
		{
			new ConditionalFormattingColorRecord(item, workbook, true).WriteTo(buffer);
		}
		BinaryRecord endDataBar = new BinaryRecord(1156);
		endDataBar.WriteTo(buffer);
	}

	/// <summary>
	/// Values and colours use the same order of min, optional mid, then max, so a scale with
	/// midCfvo set writes three of each and one without writes two.
	/// </summary>
	private void WriteColorScale(FormatCondition formatCondition)
	{
		ColorScale colorScale = formatCondition.ColorScale;
		BinaryRecord beginColorScale = new BinaryRecord(469);
		beginColorScale.WriteTo(buffer);
		WriteValue(colorScale.minCfvo, extended: false);
		if (colorScale.midCfvo != null)
		{
			WriteValue(colorScale.midCfvo, extended: false);
		}
		WriteValue(colorScale.maxCfvo, extended: false);
		ConditionalFormattingColorRecord colorRecord = new ConditionalFormattingColorRecord(colorScale.GetMinInternalColor(), workbook, false);
		colorRecord.WriteTo(buffer);
		if (colorScale.midCfvo != null)
		{
			colorRecord = new ConditionalFormattingColorRecord(colorScale.GetMidInternalColor(), workbook, false);
			colorRecord.WriteTo(buffer);
		}
		colorRecord = new ConditionalFormattingColorRecord(colorScale.GetMaxInternalColor(), workbook, false);
		colorRecord.WriteTo(buffer);
		BinaryRecord endColorScale = new BinaryRecord(470);
		endColorScale.WriteTo(buffer);
	}

	/// <summary>
	/// Same layout as WriteColorScale, but with extended value and colour records and records 1157
	/// and 1158 around them.
	/// </summary>
	private void WriteExtendedColorScale(FormatCondition formatCondition)
	{
		BinaryRecord beginColorScale = new BinaryRecord(1157);
		beginColorScale.WriteTo(buffer);
		ColorScale colorScale = formatCondition.ColorScale;
		WriteValue(colorScale.minCfvo, extended: true);
		if (colorScale.midCfvo != null)
		{
			WriteValue(colorScale.midCfvo, extended: true);
		}
		WriteValue(colorScale.maxCfvo, extended: true);
		ConditionalFormattingColorRecord colorRecord = new ConditionalFormattingColorRecord(colorScale.GetMinInternalColor(), workbook, true);
		colorRecord.WriteTo(buffer);
		if (colorScale.midCfvo != null)
		{
			colorRecord = new ConditionalFormattingColorRecord(colorScale.GetMidInternalColor(), workbook, true);
			colorRecord.WriteTo(buffer);
		}
		colorRecord = new ConditionalFormattingColorRecord(colorScale.GetMaxInternalColor(), workbook, true);
		colorRecord.WriteTo(buffer);
		BinaryRecord endColorScale = new BinaryRecord(1158);
		endColorScale.WriteTo(buffer);
	}

	/// <summary>
	/// The number of merged areas goes into the opening record and matches the number of area
	/// records that follow.
	/// </summary>
	private void WriteMergedCells(Worksheet worksheet)
	{
		MergedAreaCollection mergedAreas = worksheet.Cells.GetMergedAreas();
		BinaryRecord beginMerges = new BinaryRecord(177, mergedAreas.Count);
		beginMerges.WriteTo(buffer);
		for (int i = 0; i < mergedAreas.Count; i++)
		{
			CellArea area = mergedAreas[i];
			MergedAreaRecord mergeRecord = new MergedAreaRecord(area);
			mergeRecord.WriteTo(buffer);
		}
		BinaryRecord endMerges = new BinaryRecord(178);
		endMerges.WriteTo(buffer);
	}

	/// <summary>
	/// Writes each run of adjacent columns with equal width and visibility as one record. Where a
	/// default column with custom width or hidden state exists, it also fills gaps and the tail at
	/// or after its start with re-indexed copies.
	/// </summary>
	private void WriteColumns()
	{
		ColumnCollection columns = sheetInfo.worksheet.Cells.Columns;
		// Skipped only when there are no columns and no default column with custom width or hidden
		// state.
		if (columns.Count == 0 && (columns.defaultColumn == null || !columns.defaultColumn.HasCustomWidthOrHidden()))
		{
			return;
		}
		new BinaryRecord(390).WriteTo(buffer);
		// defaultStart stays 16383 when there is no usable default column; gap and tail records
		// also require defaultColumn to be non-null.
		int defaultStart = 16383;
		Column defaultColumn = columns.defaultColumn;
		if (defaultColumn != null && defaultColumn.HasCustomWidthOrHidden())
		{
			// SetIndex below is called on this copy, not on columns.defaultColumn, and the copy's
			// starting index becomes defaultStart.
			Column copy = new Column(defaultColumn.Index, sheetInfo.worksheet, columns.Width, defaultColumn);
			defaultColumn = copy;
			defaultStart = copy.Index;
		}
		else
		{
			defaultColumn = null;
		}
		int nextColumn = 0;
		for (int i = 0; i < columns.Count; i++)
		{
			Column current = columns.GetColumnByIndex(i);
			// A gap record runs from nextColumn, raised to defaultStart if lower, to the column
			// before current. For example, defaultStart 10, nextColumn 4 and current at 15 give a
			// default record for 10 to 14, while columns 4 to 9 get none.
			if (current.Index - nextColumn != 0 && defaultColumn != null && current.Index > defaultStart)
			{
				if (nextColumn < defaultStart)
				{
					nextColumn = defaultStart;
				}
				defaultColumn.SetIndex(nextColumn);
				ColumnInfoRecord gapRecord = new ColumnInfoRecord();
				gapRecord.SetData(defaultColumn, current.Index - 1, workbook.Worksheets.GetCellPaddingIn256ths(), context.cellFormats.cellFormatIndexes);
				gapRecord.WriteTo(buffer);
			}
			current.GetWidthIn256ths();
			int span = 0;
			// The inner loop grows span while the next column is exactly adjacent and matches in
			// width and visibility; on a mismatch i steps back so the for loop's increment lands
			// on that column. For example, equal columns 2 and 3 followed by 15 give one record
			// for 2 to 3, then one for 15.
			i++;
			while (i < columns.Count)
			{
				Column following = columns.GetColumnByIndex(i);
				if (following.Index != current.Index + span + 1 || !current.HasSameWidthAndVisibility(following))
				{
					i--;
					break;
				}
				span++;
				i++;
			}
			ColumnInfoRecord columnRecord = new ColumnInfoRecord();
			columnRecord.SetData(current, current.Index + span, workbook.Worksheets.GetCellPaddingIn256ths(), context.cellFormats.cellFormatIndexes);
			columnRecord.WriteTo(buffer);
			// nextColumn is one past the last column written, and it drives the next gap test and
			// the tail below.
			nextColumn = current.Index + span + 1;
		}
		// The tail runs from nextColumn, raised to at least defaultStart, up to 16383; for
		// example, after a run ending at column 15 it covers 16 to 16383.
		if (defaultColumn != null && nextColumn <= 16383)
		{
			if (nextColumn < defaultStart)
			{
				nextColumn = defaultStart;
			}
			defaultColumn.SetIndex(nextColumn);
			ColumnInfoRecord tailRecord = new ColumnInfoRecord();
			tailRecord.SetData(defaultColumn, 16383, workbook.Worksheets.GetCellPaddingIn256ths(), context.cellFormats.cellFormatIndexes);
			tailRecord.WriteTo(buffer);
		}
		new BinaryRecord(391).WriteTo(buffer);
	}

	/// <summary>
	/// Records 145 and 146 bracket the rows even when the row store is empty. Rows come from the
	/// store's cursor, and the loop ends when MoveNext returns a negative index.
	/// </summary>
	private void WriteSheetData()
	{
		new BinaryRecord(145).WriteTo(buffer);
		Cells cells = sheetInfo.worksheet.Cells;
		RowStore rowStore = cells.GetRowStore();
		if (rowStore.Count > 0)
		{
			RowCollection rows = cells.Rows;
			ICellEnumerator cursor = rowStore.CreateRangeCursor(-1, -1, false);
			int rowIndex;
			while ((rowIndex = cursor.MoveNext()) >= 0)
			{
				Row row = rows.GetRowByIndex(rowIndex);
				// A row without cell data still gets a header record, with 0 passed as both column
				// bounds.
				if (row.RowData.Count == 0)
				{
					WriteEmptyRow(row.RowData);
				}
				else
				{
					WriteRow(cells, row);
				}
			}
		}
		new BinaryRecord(146).WriteTo(buffer);
	}

	private void WriteEmptyRow(RowData rowData)
	{
		RowHeaderRecord rowRecord = new RowHeaderRecord();
		rowRecord.SetData(rowData, 0, 0, context.cellFormats.cellFormatIndexes);
		rowRecord.WriteTo(buffer);
	}

	private void WriteRow(Cells cells, Row row)
	{
		RowData rowData = row.RowData;
		RowHeaderRecord rowRecord = new RowHeaderRecord();
		Hashtable styles = context.cellFormats.cellFormatIndexes;
		// Both bounds are computed before any cell is written, because the row header record
		// precedes its cells.
		int firstColumn = rowData.FindIndex(rowData.LastIndexBefore(0));
		int lastColumn = rowData.FindIndex(rowData.LastIndexBefore(rowData.Count - 1));
		rowRecord.SetData(rowData, firstColumn, lastColumn, styles);
		rowRecord.WriteTo(buffer);
		_ = cells.Rows;
		Cell previous = null;
		bool notAdjacent;
		ICellEnumerator cursor = rowData.CreateRangeCursor(-1, -1, false);
		int columnIndex;
		while ((columnIndex = cursor.MoveNext()) >= 0)
		{
			Cell cell = new Cell(row, columnIndex);
			// notAdjacent is true for the first cell and whenever a column is skipped; for
			// example, cells in columns 3, 4 and 7 give true, false, true. Blank, bool, string and
			// number records receive it, but error and formula records do not.
			notAdjacent = previous == null || !(previous.Column + 1 == cell.Column);
			switch (cell.cellValue.Type)
			{
			case CellValueType2.Blank:
			{
				CellBlankRecord blankRecord = new CellBlankRecord();
				blankRecord.SetData(notAdjacent, cell, styles);
				blankRecord.WriteTo(buffer);
				break;
			}
			case CellValueType2.const_2:
			{
				CellBoolRecord record = new CellBoolRecord();
				record.SetData(notAdjacent, cell, styles);
				record.WriteTo(buffer);
				break;
			}
			case CellValueType2.const_3:
			{
				CellErrorRecord record = new CellErrorRecord();
				record.SetData(cell, styles);
				record.WriteTo(buffer);
				break;
			}
			case CellValueType2.const_4:
			{
				CellStringRecord record = new CellStringRecord();
				record.SetData(notAdjacent, cell, styles);
				record.WriteTo(buffer);
				break;
			}
			case CellValueType2.const_5:
			{
				FormulaCellRecord record = new FormulaCellRecord();
				record.SetData(cell, styles);
				record.WriteTo(buffer);
				break;
			}
			// Values of both const_1 and const_6 are written as number records.
			case CellValueType2.const_1:
			case CellValueType2.const_6:
			{
				CellNumberRecord record = new CellNumberRecord();
				record.SetData(notAdjacent, cell, styles);
				record.WriteTo(buffer);
				break;
			}
			}
			previous = cell;
			// Array and shared formula records follow the cell record of their header cell; other
			// formula cells write nothing more.
			if (cell.HasFormula())
			{
				if (cell.IsArrayHeader)
				{
					new FormulaRecord(FormulaTokenConverter.ToArrayFormula(cell.GetAreaFormula())).WriteTo(buffer);
				}
				else if (cell.IsSharedFormulaHeader())
				{
					new SharedFormulaRecord(cell.GetAreaFormula()).WriteTo(buffer);
				}
			}
		}
	}

	/// <summary>
	/// Record 133 opens, then come the window record, the panes and the selections; records 138 and
	/// 134 close it in that order.
	/// </summary>
	private void WriteSheetViews()
	{
		new BinaryRecord(133).WriteTo(buffer);
		BeginSheetWindowRecord viewRecord = new BeginSheetWindowRecord();
		viewRecord.SetData(sheetInfo.worksheet);
		viewRecord.WriteTo(buffer);
		WritePanes(sheetInfo.worksheet.GetPanes(), sheetInfo.worksheet.ArePanesFrozen());
		WriteSelections(sheetInfo.worksheet.GetSelections());
		new BinaryRecord(138).WriteTo(buffer);
		new BinaryRecord(134).WriteTo(buffer);
	}

	/// <summary>
	/// Writes one record for the whole pane collection, or nothing when it is null; both the sheet
	/// view and the custom views use it.
	/// </summary>
	private void WritePanes(PaneCollection panes, bool frozen)
	{
		if (panes != null)
		{
			PaneRecord paneRecord = new PaneRecord();
			paneRecord.SetData(panes, frozen);
			paneRecord.WriteTo(buffer);
		}
	}

	/// <summary>
	/// One record per selection with no wrapper; a null collection writes nothing.
	/// </summary>
	private void WriteSelections(PaneSelectionCollection selections)
	{
		if (selections == null)
		{
			return;
		}
		for (int i = 0; i < selections.Count; i++)
		{
			PaneSelection selection = (PaneSelection)selections[i];
			SelectionRecord selectionRecord = new SelectionRecord();
			selectionRecord.SetData(selection);
			selectionRecord.WriteTo(buffer);
		}
	}
}
