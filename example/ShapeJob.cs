using System;
using System.IO;
using Aspose.Cells;
using Aspose.Cells.Drawing;

namespace Example
{
	public static class ShapeJob
	{
		/// <summary>
		/// Adds a spinner to the first sheet, sets its range and value, copies it and prints both;
		/// copies a text box with its text;
		/// then draws a button with a caption to shape-button.png, and a star and a checked check box
		/// beside it to shape-star.png and shape-checkbox.png.
		/// </summary>
		public static void Run(string outputFolder)
		{
			Workbook workbook = new Workbook();
			ShapeCollection shapes = workbook.Worksheets[0].Shapes;
			Spinner spinner = shapes.AddSpinner(1, 0, 1, 0, 40, 16);
			spinner.Min = 0;
			spinner.Max = 10;
			spinner.CurrentValue = 5;
			Spinner copy = (Spinner)shapes.AddCopy(spinner, 1, 0, 3, 0);
			foreach (Spinner item in new Spinner[] { spinner, copy })
			{
				Console.WriteLine("Shapes: spinner in row " + item.UpperLeftRow + ", column " + item.UpperLeftColumn + " at (" + item.LeftToCorner + ", " + item.TopToCorner + ") size " + item.Width + "x" + item.Height + ", Min " + item.Min + ", Max " + item.Max + ", CurrentValue " + item.CurrentValue);
			}
			TextBox box = shapes.AddTextBox(8, 0, 0, 0, 20, 80);
			box.Text = "Total due";
			Console.WriteLine("Shapes: text box copy says \"" + shapes.AddCopy(box, 10, 0, 4, 0).Text + "\"");
			Console.WriteLine("Shapes: " + shapes.Count + " shapes on the sheet");
			Button button = shapes.AddButton(5, 0, 1, 0, 24, 96);
			button.Text = "Calculate";
			string imageFile = Path.Combine(outputFolder, "shape-button.png");
			button.ToImage(imageFile, new Aspose.Cells.Rendering.ImageOrPrintOptions());
			Console.WriteLine("Shapes: button drawn to " + Path.GetFileName(imageFile) + ", bounds " + button.Calculate());
			Shape star = shapes.AddAutoShape(AutoShapeType.Star5, 5, 0, 3, 0, 60, 60);
			star.Fill.Type = FillType.Solid;
			star.Fill.SolidFill.Color = System.Drawing.Color.Gold;
			CheckBox checkBox = shapes.AddCheckBox(5, 0, 4, 0, 20, 96);
			checkBox.Text = "Checked";
			checkBox.CheckedValue = CheckValueType.Checked;
			foreach (Shape shape in new Shape[] { star, checkBox })
			{
				imageFile = Path.Combine(outputFolder, shape == star ? "shape-star.png" : "shape-checkbox.png");
				shape.ToImage(imageFile, new Aspose.Cells.Rendering.ImageOrPrintOptions());
				Console.WriteLine("Shapes: " + (shape == star ? "star" : "checked check box") + " drawn to " + Path.GetFileName(imageFile) + ", bounds " + shape.Calculate());
			}
		}
	}
}
