using System;
using Aspose.Cells;
using Aspose.Cells.Properties;

namespace Example
{
	public static class PropertiesJob
	{
		/// <summary>
		/// Sets built-in and custom document properties of a workbook, looks them up by name and
		/// removes one, printing what the collections hold.
		/// </summary>
		public static void Run(string outputFolder)
		{
			Workbook workbook = new Workbook();
			BuiltInDocumentPropertyCollection builtIn = workbook.BuiltInDocumentProperties;
			builtIn.Title = "Quarterly figures";
			builtIn.Author = "Example";
			builtIn.CreatedTime = new DateTime(2024, 1, 1, 9, 30, 0);
			CustomDocumentPropertyCollection custom = workbook.CustomDocumentProperties;
			custom.Add("Price", 3.5);
			custom.Add("Reviewed", true);
			custom.Add("Due", new DateTime(2024, 3, 31));
			custom.Add("Owner", "Sales");
			foreach (DocumentProperty property in builtIn)
			{
				Console.WriteLine("Properties: built-in " + property.Name + " = " + property + " (" + property.Type + ")");
			}
			foreach (DocumentProperty property in custom)
			{
				Console.WriteLine("Properties: custom " + property.Name + " = " + property + " (" + property.Type + ")");
			}
			Console.WriteLine("Properties: custom[\"PRICE\"] = " + custom["PRICE"].Value + ", Contains(\"owner\") " + custom.Contains("owner"));
			custom.Remove("price");
			Console.WriteLine("Properties: after Remove(\"price\") " + custom.Count + " custom properties, Contains(\"Price\") " + custom.Contains("Price"));
		}
	}
}
