/*
 * Holds one chart text-element record (a Title subclass) and copies its formatting onto the chart
 * object it targets: a legend, legend entry, data table, title, axis title, display unit label, or
 * series, point or trendline data labels. ApplyToFrame is the shared step that most targets run
 * first, followed by their own text, alignment, rotation and label-field settings. Settings should
 * be given through SetLabelPosition, FontColor, Number and NumberFormat before any Apply call,
 * because every Apply method reads that state. Bits of flags drive the text and label choices.
 * After whole-series labels are set, ApplyToPoints passes their format to point labels through
 * CopyLabelFormat.
 */
using System;
using Aspose.Cells;
using Aspose.Cells.Charts;
using Common;

namespace App.Formatting.Tokens
{
	internal class TitleLabelFormat : Title
	{
		private LayoutPosition position;

		/// <summary>
		/// When true, the label position is left unchanged. SetLabelPosition clears it.
		/// </summary>
		internal bool useAutoPosition = true;

		private LabelPositionType labelPosition;

		private string numberFormat;

		private int number;

		private LabelSettings labelSettings;

		/// <summary>
		/// When true, targets keep a linked number format. When false, a non-empty numberFormat is
		/// used, otherwise the number value.
		/// </summary>
		internal bool useLinkedFormat = true;

		private System.Drawing.Color fontColor;

		private WorksheetCollection worksheets;

		internal bool showLegendKey;

		internal bool rotationLocked;

		/// <summary>
		/// Bit 0x40 gives a title null text, deletes data labels and calls axis.method_19(false)
		/// for display unit labels. Bit 0x10 sets IsAutoText. Bits 4, 0x1000, 0x2000 and 0x4000
		/// choose which label fields are shown.
		/// </summary>
		internal ushort flags;

		internal LabelLinkSource linkSource;

		internal bool offsetFixed;

		internal bool showFrame;

		/// <summary>
		/// Written to a legend's byte_1 and to series data labels' byte_2. Only a non-null value
		/// replaces a legend's existing data.
		/// </summary>
		internal byte[] primaryData;

		internal byte[] secondaryData;

		private bool placeholderFlag;

		internal TitleLabelFormat(WorksheetCollection worksheetCollection, Chart chart)
			: base(chart)
		{
			worksheets = worksheetCollection;
		}

		internal bool GetPlaceholderFlag()
		{
			return placeholderFlag;
		}

		internal void SetPlaceholderFlag(bool value)
		{
			placeholderFlag = value;
		}

		/// <summary>
		/// Created on first read. ApplyToFrame and ApplyToTitle pass the field itself, so they pass
		/// null if this was never read.
		/// </summary>
		internal LayoutPosition Position
		{
			get
			{
				if (position == null)
				{
					position = new LayoutPosition();
				}
				return position;
			}
		}

		internal System.Drawing.Color FontColor
		{
			set
			{
				fontColor = value;
			}
		}

		/// <summary>
		/// Creates an empty settings object on first call, so callers never get null.
		/// PeekLabelSettings returns the field as it is.
		/// </summary>
		internal LabelSettings GetLabelSettings()
		{
			if (labelSettings == null)
			{
				labelSettings = new LabelSettings();
			}
			return labelSettings;
		}

		internal LabelSettings PeekLabelSettings()
		{
			return labelSettings;
		}

		internal int Number
		{
			set
			{
				number = value;
			}
		}

		internal string NumberFormat
		{
			set
			{
				numberFormat = value;
			}
		}

		internal void SetLabelPosition(LabelPositionType labelPositionType)
		{
			useAutoPosition = false;
			labelPosition = labelPositionType;
		}

		internal bool HasDefaultFontColor()
		{
			// Font indexes above 4 are shifted down by one before the lookup, e.g. 6 reads entry 5
			// and 3 reads entry 3. Each caller shown here only calls this when method_12() is not
			// -1.
			Font font = (Font)worksheets.method_46()[((method_12() > 4) ? (method_12() - 1) : method_12())];
			return FontColorMatcher.smethod_0(font, fontColor);
		}

		internal void ApplyToLegendEntry(LegendEntry legendEntry)
		{
			if (method_12() != -1)
			{
				legendEntry.method_2(method_12());
				legendEntry.method_3(linkSource != null);
				if (!HasDefaultFontColor())
				{
					legendEntry.Font.Color = fontColor;
				}
			}
			legendEntry.BackgroundMode = BackgroundMode;
		}

		internal void ApplyToFrame(ChartFrame chartFrame, bool skipLayout, bool keepAutoPosition)
		{
			// Position and font are applied before layout. The layout step may overwrite auto-size
			// and auto-position flags.
			chartFrame.method_34(position);
			if (method_12() != -1)
			{
				chartFrame.method_13(method_12());
				chartFrame.method_14(linkSource != null, linkSource);
				if (!HasDefaultFontColor())
				{
					chartFrame.Font.Color = fontColor;
				}
			}
			if (!skipLayout)
			{
				ChartFrameKind kind = chartFrame.method_7();
				// Kinds const_4, const_5 and const_7 always use offsets. Kind const_3 uses them
				// only when both values exceed -2000. For example, const_3 with method_22() =
				// -2500 skips both branches, so the frame layout is left as it is.
				bool useOffsets = kind == ChartFrameKind.const_4 || kind == ChartFrameKind.const_5 || kind == ChartFrameKind.const_7 || (kind == ChartFrameKind.const_3 && method_22() > -2000 && method_24() > -2000);
				if (useOffsets)
				{
					// Zero offsets on both axes leave the frame's layout untouched.
					if (method_22() != 0 || method_24() != 0)
					{
						chartFrame.method_44(2003);
						chartFrame.OffsetX = method_22();
						chartFrame.OffsetY = method_24();
						chartFrame.method_40(method_28());
						chartFrame.method_42(method_25());
						chartFrame.method_18(method_17());
						chartFrame.method_20(method_19());
						chartFrame.IsAutoSize = IsAutoSize;
						// Both offsets are already known to be non-zero here, so only
						// keepAutoPosition decides whether the auto flags are cleared.
						if (!keepAutoPosition && (offsetFixed || (method_22() != 0 || method_24() != 0)))
						{
							chartFrame.method_18(false);
							chartFrame.method_20(false);
						}
					}
				}
				else if (kind != ChartFrameKind.const_3)
				{
					chartFrame.method_21(method_22());
					chartFrame.method_23(method_24());
					chartFrame.method_27(method_28());
					chartFrame.method_26(method_25());
					chartFrame.method_18(method_17());
					chartFrame.method_20(method_19());
					chartFrame.IsAutoSize = IsAutoSize;
					if (!keepAutoPosition && (offsetFixed || (method_22() != 0 || method_24() != 0)))
					{
						chartFrame.method_18(false);
						chartFrame.method_20(false);
					}
				}
			}
			chartFrame.BackgroundMode = BackgroundMode;
			// Area, border and shadow are copied only for non-automatic formatting. Otherwise the
			// target keeps its own.
			if (!IsAuto)
			{
				chartFrame.Area.Copy(Area);
				chartFrame.Border.Copy(Border);
				chartFrame.Shadow = Shadow;
				chartFrame.method_30(IsAuto);
			}
		}

		internal void ApplyToLegend(Aspose.Cells.Charts.Legend legend, bool skipLayout)
		{
			// keepAutoPosition is true, so a legend with offsets keeps the auto flags copied from
			// this record.
			ApplyToFrame(legend, skipLayout, true);
			if (secondaryData != null)
			{
				legend.byte_2 = secondaryData;
			}
			if (primaryData != null)
			{
				legend.byte_1 = primaryData;
			}
		}

		/// <summary>
		/// Data tables get no layout. Border and background change only when formatting is not
		/// automatic.
		/// </summary>
		internal void ApplyToDataTable(ChartDataTable chartDataTable)
		{
			if (method_12() != -1)
			{
				chartDataTable.method_2(method_12());
				chartDataTable.method_3(linkSource != null);
				if (!HasDefaultFontColor())
				{
					chartDataTable.Font.Color = fontColor;
				}
			}
			if (!IsAuto)
			{
				chartDataTable.Border.Copy(Border);
				chartDataTable.BackgroundMode = BackgroundMode;
			}
		}

		internal void ApplyToTitle(Title title)
		{
			title.byte_1 = byte_1;
			// The border is turned on and the area set to automatic before ApplyToFrame. A
			// non-auto record then copies its own area and border over these, and showFrame false
			// turns both off at the end.
			title.Border.IsVisible = true;
			title.Border.method_37(true);
			title.Area.Formatting = FormattingType.Automatic;
			ApplyToFrame(title, false, false);
			title.method_34(position);
			// Forced after ApplyToFrame, which may have copied IsAutoSize from this record.
			title.IsAutoSize = true;
			// With bit 0x40 the title gets null text, and IsDeleted and IsAutoText are not
			// changed.
			if ((flags & 0x40) != 0)
			{
				title.method_47(null);
			}
			else
			{
				title.method_47(Text);
				title.IsDeleted = false;
				title.IsAutoText = (flags & 0x10) != 0;
			}
			title.method_49(method_48());
			title.TextDirection = TextDirection;
			title.TextHorizontalAlignment = TextHorizontalAlignment;
			title.TextVerticalAlignment = TextVerticalAlignment;
			if (!rotationLocked)
			{
				title.RotationAngle = RotationAngle;
			}
			if (method_45() != null)
			{
				title.method_46(method_45());
			}
			if (!showFrame)
			{
				title.Border.IsVisible = false;
				title.Area.Formatting = FormattingType.None;
			}
		}

		internal void ApplyToDisplayUnitLabel(Axis axis, DisplayUnitLabel displayUnitLabel, System.Collections.ArrayList labelList)
		{
			ApplyToFrame(displayUnitLabel, false, false);
			displayUnitLabel.Text = Text;
			if ((flags & 0x40) != 0)
			{
				axis.method_19(false);
			}
			displayUnitLabel.byte_1 = byte_1;
			displayUnitLabel.method_49(method_48());
			displayUnitLabel.TextDirection = TextDirection;
			displayUnitLabel.TextHorizontalAlignment = TextHorizontalAlignment;
			displayUnitLabel.TextVerticalAlignment = TextVerticalAlignment;
			if (!rotationLocked)
			{
				displayUnitLabel.RotationAngle = RotationAngle;
			}
		}

		/// <summary>
		/// byte_0 picks the axis: 2 is value, 3 is category, and 7 is the series axis on the
		/// primary side only. Any other value changes nothing.
		/// </summary>
		internal void ApplyToAxisTitle(Chart chart, bool secondary)
		{
			if (secondary)
			{
				switch (GetLabelSettings().byte_0)
				{
				case 2:
					ApplyToTitle(chart.SecondValueAxis.Title);
					return;
				case 3:
					ApplyToTitle(chart.SecondCategoryAxis.Title);
					return;
				default:
					return;
				}
			}
			switch (GetLabelSettings().byte_0)
			{
			case 7:
				ApplyToTitle(chart.SeriesAxis.Title);
				break;
			case 2:
				ApplyToTitle(chart.ValueAxis.Title);
				break;
			case 3:
				ApplyToTitle(chart.CategoryAxis.Title);
				break;
			}
		}

		internal void ApplyToSeriesLabels(Aspose.Cells.Charts.Chart chart, System.Collections.ArrayList seriesList, System.Collections.ArrayList labelList)
		{
			ChartType type = chart.Type;
			bool flag = false;
			DataLabels dataLabels = null;
			int num = -1;
			// ushort_0 indexes seriesList. An index past the end drops the label.
			if (GetLabelSettings().ushort_0 >= seriesList.Count)
			{
				return;
			}
			SeriesReference @class = (SeriesReference)seriesList[GetLabelSettings().ushort_0];
			if (@class != null)
			{
				// byte_0 0 targets a series, and byte_0 1 targets a trendline. Any other kind
				// returns. Trendlines keep the chart type and leave flag false, so the OutsideEnd
				// remap below never applies to them.
				if (@class.byte_0 == 0)
				{
					Series series = (Series)@class.object_0;
					type = series.Type;
					flag = true;
					// A point index of 65535 means the whole series. Only then is num set, so
					// point labels inherit this format at the end.
					if (GetLabelSettings().ushort_1 == 65535)
					{
						num = GetLabelSettings().ushort_0;
						dataLabels = series.DataLabels;
					}
					else
					{
						ChartPoint chartPoint = series.Points.method_1(GetLabelSettings().ushort_1);
						dataLabels = chartPoint.DataLabels;
					}
				}
				else
				{
					if (@class.byte_0 != 1)
					{
						return;
					}
					Trendline trendline = (Trendline)@class.object_0;
					dataLabels = trendline.DataLabels;
				}
			}
			// A null reference leaves dataLabels null, and the label is dropped without changes.
			if (dataLabels == null)
			{
				return;
			}
			dataLabels.byte_2 = primaryData;
			ApplyToFrame(dataLabels, false, false);
			dataLabels.method_48(string_0);
			// A non-null byte_1 gets a fresh link resolver for the chart's worksheet, which is
			// then given that data.
			if (byte_1 != null)
			{
				dataLabels.interface73_0 = ChartLinkResolver.smethod_0(chart.method_17(), chart.Worksheet);
				dataLabels.interface73_0.imethod_6(byte_1);
			}
			dataLabels.IsAutoText = (flags & 0x10) != 0;
			dataLabels.IsDeleted = (flags & 0x40) != 0;
			dataLabels.method_46(method_45());
			dataLabels.method_51(method_48());
			dataLabels.TextDirection = TextDirection;
			dataLabels.TextHorizontalAlignment = TextHorizontalAlignment;
			dataLabels.TextVerticalAlignment = TextVerticalAlignment;
			if (!rotationLocked)
			{
				dataLabels.RotationAngle = RotationAngle;
			}
			if (!useAutoPosition)
			{
				bool flag2 = false;
				// OutsideEnd on a stacked or 100% stacked bar or column series becomes Center. For
				// example, a ColumnStacked series asking for OutsideEnd gets Center, while a Line
				// series keeps OutsideEnd.
				if (labelPosition != LabelPositionType.Moved && flag && labelPosition == LabelPositionType.OutsideEnd)
				{
					switch (type)
					{
					case ChartType.BarStacked:
					case ChartType.Bar100PercentStacked:
					case ChartType.ColumnStacked:
					case ChartType.Column100PercentStacked:
						dataLabels.method_84(LabelPositionType.Center);
						flag2 = true;
						break;
					}
				}
				if (!flag2)
				{
					dataLabels.method_84(labelPosition);
				}
			}
			dataLabels.NumberFormatLinked = useLinkedFormat;
			if (!useLinkedFormat)
			{
				// An empty string counts as no format, so the number value is used.
				if (numberFormat != null && numberFormat != "")
				{
					dataLabels.method_61(numberFormat);
				}
				else
				{
					dataLabels.method_63(number);
				}
			}
			dataLabels.method_59(showLegendKey);
			if (GetLabelSettings().bool_0)
			{
				byte byte_ = GetLabelSettings().byte_1;
				// A zero field mask falls back to the bits in flags. A non-zero mask is read with
				// its own bit order, where 1, 2, 4, 8 and 0x10 map to const_5, const_3, const_1,
				// const_2 and const_4.
				if (byte_ == 0)
				{
					dataLabels.method_56(LabelField.const_1, (flags & 4) != 0);
					dataLabels.method_56(LabelField.const_2, (flags & 0x1000) != 0);
					dataLabels.method_56(LabelField.const_4, (flags & 0x2000) != 0);
					dataLabels.method_56(LabelField.const_3, (flags & 0x4000) != 0);
				}
				else
				{
					dataLabels.method_56(LabelField.const_5, (byte_ & 1) != 0);
					dataLabels.method_56(LabelField.const_3, (byte_ & 2) != 0);
					dataLabels.method_56(LabelField.const_1, (byte_ & 4) != 0);
					dataLabels.method_56(LabelField.const_2, (byte_ & 8) != 0);
					dataLabels.method_56(LabelField.const_4, (byte_ & 0x10) != 0);
				}
				dataLabels.SeparatorValue = GetLabelSettings().string_0;
			}
			else if (dataLabels.bool_18)
			{
				dataLabels.method_56(LabelField.const_1, (flags & 4) != 0);
				dataLabels.method_56(LabelField.const_2, (flags & 0x1000) != 0);
				dataLabels.method_56(LabelField.const_4, (flags & 0x2000) != 0);
				// For chart types that smethod_15 accepts, bit 0x4000 drives const_5 and const_3
				// is forced off.
				if (ChartCollection.smethod_15(type))
				{
					dataLabels.method_56(LabelField.const_5, (flags & 0x4000) != 0);
					dataLabels.method_56(LabelField.const_3, value: false);
				}
				else
				{
					dataLabels.method_56(LabelField.const_3, (flags & 0x4000) != 0);
				}
			}
			else
			{
				dataLabels.method_56(LabelField.const_1, (flags & 4) != 0);
				dataLabels.method_56(LabelField.const_2, (flags & 0x1000) != 0);
				dataLabels.method_56(LabelField.const_4, (flags & 0x2000) != 0);
				dataLabels.method_56(LabelField.const_3, (flags & 0x4000) != 0);
			}
			if (num != -1)
			{
				ApplyToPoints(dataLabels, num, labelList);
			}
		}

		/// <summary>
		/// Works like ApplyToSeriesLabels, but the label object is given directly and OutsideEnd is
		/// never remapped. When bool_0 is set, the byte_1 mask is always used, even when it is
		/// zero.
		/// </summary>
		internal void ApplyToLabelCollection(DataLabels dataLabels, int seriesIndex, System.Collections.ArrayList labelList)
		{
			ApplyToFrame(dataLabels, false, false);
			dataLabels.method_48(Text);
			dataLabels.IsAutoText = (flags & 0x10) != 0;
			dataLabels.method_51(method_48());
			dataLabels.TextDirection = TextDirection;
			dataLabels.TextHorizontalAlignment = TextHorizontalAlignment;
			dataLabels.TextVerticalAlignment = TextVerticalAlignment;
			if (!rotationLocked)
			{
				dataLabels.RotationAngle = RotationAngle;
			}
			if (!useAutoPosition)
			{
				dataLabels.method_84(labelPosition);
			}
			dataLabels.NumberFormatLinked = useLinkedFormat;
			if (!useLinkedFormat)
			{
				if (numberFormat != null && numberFormat != "")
				{
					dataLabels.NumberFormat = numberFormat;
				}
				else
				{
					dataLabels.method_63(number);
				}
			}
			dataLabels.ShowLegendKey = showLegendKey;
			if (GetLabelSettings().bool_0)
			{
				byte byte_ = GetLabelSettings().byte_1;
				dataLabels.ShowSeriesName = (byte_ & 1) != 0;
				dataLabels.ShowCategoryName = (byte_ & 2) != 0;
				dataLabels.ShowValue = (byte_ & 4) != 0;
				dataLabels.ShowPercentage = (byte_ & 8) != 0;
				dataLabels.ShowBubbleSize = (byte_ & 0x10) != 0;
				if (GetLabelSettings().string_0 != null)
				{
					// Only the first character is read. A space, newline, comma, period or
					// semicolon sets the separator, and any other character leaves it unchanged.
					switch (GetLabelSettings().string_0[0])
					{
					case ' ':
						dataLabels.Separator = DataLablesSeparatorType.Space;
						break;
					case '\n':
						dataLabels.Separator = DataLablesSeparatorType.NewLine;
						break;
					case ',':
						dataLabels.Separator = DataLablesSeparatorType.Comma;
						break;
					case '.':
						dataLabels.Separator = DataLablesSeparatorType.Period;
						break;
					case ';':
						dataLabels.Separator = DataLablesSeparatorType.Semicolon;
						break;
					}
				}
			}
			else if (dataLabels.bool_18)
			{
				dataLabels.ShowValue = (flags & 4) != 0;
				dataLabels.ShowPercentage = (flags & 0x1000) != 0;
				dataLabels.ShowBubbleSize = (flags & 0x2000) != 0;
				dataLabels.ShowCategoryName = (flags & 0x4000) != 0;
			}
			if (seriesIndex != -1)
			{
				ApplyToPoints(dataLabels, seriesIndex, labelList);
			}
		}

		/// <summary>
		/// Point indices named in labelList for this series have their own format and are skipped.
		/// For example, entries (series 1, point 2), (series 1, 65535) and (series 0, point 5) with
		/// seriesIndex 1 collect {2}, so every labelled point except the one whose int_0 is 2 gets
		/// the copy.
		/// </summary>
		internal void ApplyToPoints(DataLabels dataLabels, int seriesIndex, System.Collections.ArrayList labelList)
		{
			Series series = (Series)dataLabels.method_77();
			if (series.method_3() == null)
			{
				return;
			}
			System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
			LabelSettings @class = null;
			if (labelList != null)
			{
				for (int num = labelList.Count - 1; num >= 0; num--)
				{
					@class = (LabelSettings)labelList[num];
					if (@class.ushort_0 == seriesIndex && @class.ushort_1 != 65535)
					{
						arrayList.Add(@class.ushort_1);
					}
				}
			}
			// With no explicit points listed, every point that already has labels gets the format.
			// Points without labels are never given new ones.
			if (arrayList.Count == 0)
			{
				for (int i = 0; i < series.Points.method_4(); i++)
				{
					DataLabels pointLabels = series.Points.method_7(i).method_9();
					if (pointLabels != null)
					{
						CopyLabelFormat(dataLabels, pointLabels);
					}
				}
				return;
			}
			bool flag = true;
			for (int j = 0; j < series.Points.method_4(); j++)
			{
				ChartPoint chartPoint = series.Points.method_7(j);
				DataLabels dataLabels2 = chartPoint.method_9();
				if (dataLabels2 != null)
				{
					flag = true;
					foreach (ushort num2 in arrayList)
					{
						if (num2 == chartPoint.int_0)
						{
							flag = false;
							break;
						}
					}
					if (flag)
					{
						CopyLabelFormat(dataLabels, dataLabels2);
					}
				}
			}
		}

		/// <summary>
		/// Show flags are only switched on, never off: a field false in the source keeps the
		/// target's value. The font is copied only when the source has one.
		/// </summary>
		internal void CopyLabelFormat(DataLabels source, DataLabels target)
		{
			target.method_14(source.AutoScaleFont, null);
			target.method_15(source.BackgroundMode);
			target.method_30(source.IsAuto);
			target.Border.Copy(source.Border);
			target.Area.Copy(source.Area);
			target.method_13(source.method_12());
			if (source.method_55() != null)
			{
				target.Font.Copy(source.method_55());
			}
			target.method_64(source.NumberFormatLinked);
			if (!source.NumberFormatLinked)
			{
				if (source.NumberFormat != null && source.NumberFormat != "")
				{
					target.method_61(source.NumberFormat);
				}
				else
				{
					target.method_63(source.Number);
				}
			}
			target.RotationAngle = source.RotationAngle;
			target.TextHorizontalAlignment = source.TextHorizontalAlignment;
			target.TextVerticalAlignment = source.TextVerticalAlignment;
			target.TextDirection = source.TextDirection;
			if (source.bool_18 && source.bool_18)
			{
				if (source.ShowValue)
				{
					target.ShowValue = true;
				}
				if (source.ShowPercentage)
				{
					target.ShowPercentage = true;
				}
				if (source.ShowCategoryName)
				{
					target.ShowCategoryName = true;
				}
			}
		}
	}
}
