using Aspose.Cells;
using Aspose.Cells.Drawing;

namespace ShapeExport
{
	/// <summary>
	/// Finds the shape a shape is drawn as (Shape.drawnAsShapeName names it).
	/// </summary>
	internal class ShapeLinkResolver
	{
		/// <summary>
		/// The other shape on the shape's sheet, or failing that on another sheet of its workbook,
		/// whose name is the shape's link name; null when there is none.
		/// </summary>
		internal static Shape FindLinkedShape(Shape shape)
		{
			Worksheet own = shape.GetWorksheet();
			Shape found = Find(own, shape);
			if (found != null)
			{
				return found;
			}
			WorksheetCollection sheets = shape.GetWorksheets();
			for (int i = 0; i < sheets.Count; i++)
			{
				if (sheets[i] != own)
				{
					found = Find(sheets[i], shape);
					if (found != null)
					{
						return found;
					}
				}
			}
			return null;
		}

		private static Shape Find(Worksheet sheet, Shape shape)
		{
			ShapeCollection shapes = sheet.Shapes;
			for (int i = 0; i < shapes.Count; i++)
			{
				if (shapes[i] != shape && shapes[i].Name == shape.drawnAsShapeName)
				{
					return shapes[i];
				}
			}
			return null;
		}
	}
}
