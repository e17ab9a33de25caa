using System;
using Aspose.Cells;
using Aspose.Cells.Properties;
using Xunit;

namespace Cells.Tests
{
	public class DocumentPropertyTests
	{
		[Fact]
		public void PropertiesAreFoundByNameInAnyCaseAndRemoved()
		{
			Workbook workbook = new Workbook();
			BuiltInDocumentPropertyCollection builtIn = workbook.BuiltInDocumentProperties;
			CustomDocumentPropertyCollection custom = workbook.CustomDocumentProperties;
			builtIn.Title = "T";
			custom.Add("Price", 3.5);
			custom.Add("Note", "n");
			custom.Add("Due", new DateTime(2020, 1, 31));
			custom.Add("Paid", true);
			Assert.Equal("T", builtIn["TITLE"].Value);
			Assert.Equal(3.5, custom["pRICE"].Value);
			Assert.Equal(PropertyType.Double, custom["price"].Type);
			Assert.Equal(new[] { PropertyType.Double, PropertyType.String, PropertyType.DateTime, PropertyType.Boolean }, new[] { custom[0].Type, custom[1].Type, custom[2].Type, custom[3].Type });
			Assert.True(custom.Contains("PRICE"));
			Assert.Equal(2, custom.IndexOf("due"));
			custom.Remove("price");
			Assert.False(custom.Contains("Price"));
			Assert.Equal(3, custom.Count);
		}

		[Fact]
		public void RemoveAtDropsTheFirstPropertyLinkedToTheRemovedOne()
		{
			CustomDocumentPropertyCollection custom = new CustomDocumentPropertyCollection();
			DocumentProperty source = custom.Add("Total", 10.0);
			custom.Add("Other", "o");
			custom.Add(PropertyType.String, source.Id | 0x1000000, "TotalLink", "Sheet1!A1", true);
			custom.Add(PropertyType.String, source.Id | 0x1000000, "TotalLink2", "Sheet1!A2", true);
			custom.RemoveAt(0);
			Assert.Equal(new[] { "Other", "TotalLink2" }, new[] { custom[0].Name, custom[1].Name });
		}

		[Fact]
		public void LookupAndRemoveRules()
		{
			CustomDocumentPropertyCollection custom = new CustomDocumentPropertyCollection();
			custom.Add("Note", "n");
			Assert.Null(custom["missing"]);
			Assert.Throws<CellsException>(() => custom[""]);
			Assert.Throws<CellsException>(() => custom[(string)null]);
			Assert.Throws<ArgumentNullException>(() => custom.Remove(null));
			custom.Remove("missing");
			Assert.Equal(1, custom.Count);
			custom.Clear();
			Assert.Equal(0, custom.Count);
		}

		[Fact]
		public void BuiltInSetterReplacesTheValue()
		{
			BuiltInDocumentPropertyCollection builtIn = new BuiltInDocumentPropertyCollection();
			Assert.Null(builtIn.Author);
			Assert.False(builtIn.Contains("CreateTime"));
			builtIn.Author = "A";
			builtIn.Author = "B";
			builtIn.CreatedTime = new DateTime(2020, 1, 31, 9, 5, 0);
			Assert.Equal(2, builtIn.Count);
			Assert.Equal("B", builtIn.Author);
			Assert.Equal(new DateTime(2020, 1, 31, 9, 5, 0), builtIn["createtime"].Value);
		}
	}
}
