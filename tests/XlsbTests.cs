using System;
using System.Collections;
using Aspose.Cells;
using App.Records;
using PivotSlicers;
using Xunit;

namespace Cells.Tests
{
	public class XlsbTests
	{
		[Fact]
		public void SlicerStyleNameRoundTrips()
		{
			Assert.Equal(SlicerStylePreset.const_0, SlicerHelper.ParseSlicerStylePreset("SlicerStyleLight1"));
			Assert.Equal("SlicerStyleLight1", SlicerHelper.SlicerStylePresetName(SlicerStylePreset.const_0));
			Assert.Equal("SlicerStyleDark6", SlicerHelper.SlicerStylePresetName(SlicerHelper.ParseSlicerStylePreset("SlicerStyleDark6")));
		}

		[Fact]
		public void UnknownSlicerStyleIsCustom()
		{
			Assert.Equal(SlicerStylePreset.const_14, SlicerHelper.ParseSlicerStylePreset("MyStyle"));
			Assert.Equal("Custom", SlicerHelper.SlicerStylePresetName(SlicerStylePreset.const_14));
		}

		[Fact]
		public void SlicerElementNamesRoundTripAndUnknownThrows()
		{
			foreach (SlicerElementType type in Enum.GetValues(typeof(SlicerElementType)))
			{
				Assert.Equal(type, SlicerHelper.ParseSlicerElementType(SlicerHelper.SlicerElementTypeName(type)));
			}
			Assert.ThrowsAny<Exception>(() => SlicerHelper.ParseSlicerElementType("nothing"));
		}

		[Fact]
		public void SortNamesFallBackToDefaults()
		{
			Assert.Equal("descending", SlicerHelper.SortOrderName(SortOrder.const_1));
			Assert.Equal("ascending", SlicerHelper.SortOrderName((SortOrder)7));
			Assert.Equal("none", SlicerHelper.ItemSortModeName(ItemSortMode.const_0));
			Assert.Equal("showItemsWithDataAtTop", SlicerHelper.ItemSortModeName((ItemSortMode)9));
		}

		[Fact]
		public void SheetIdsSkipStoredIds()
		{
			Workbook workbook = new Workbook();
			workbook.Worksheets.Add();
			workbook.Worksheets.Add();
			workbook.class1999_0 = new Class1999();
			workbook.Worksheets[1].class1998_0 = new Class1998 { string_4 = "2" };
			Hashtable names = SlicerHelper.BuildSheetNameTable(workbook);
			Assert.Equal("1", names[0]);
			Assert.Equal("2", names[1]);
			Assert.Equal("3", names[2]);
		}
	}
}
