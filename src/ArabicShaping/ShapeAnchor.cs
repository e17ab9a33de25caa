/*
 * Records a shape's anchor cells, offsets and size from its placement values, then works out the
 * rectangle of cells the shape covers. That rectangle is widened to take in a comment's own cell
 * and, for three callout types, the cell where the callout's pointer tip lands. The constructor
 * does all the measuring once, and the accessors only return stored fields. Shapes inside a group
 * are not measured.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using Aspose.Cells;
using Aspose.Cells.Drawing;
using App.Formatting.Tokens;
using Snapshots;
using App.Drawing.Placement;

namespace ArabicShaping
{
	internal class ShapeAnchor
	{
		internal ShapeAnchor(Shape shape, int index, string name)
		{
			this.shape = shape;
			this.index = index;
			this.name = name;
			var placement = shape.Placement;
			if (this.shape.MsoDrawingType == MsoDrawingType.Group)
			{
				// Only group shapes get a children list; for every other shape it stays null.
				this.children = new ArrayList();
			}
			// When IsInGroup returns true, positions stay zero and cellArea stays default.
			if (!this.shape.IsInGroup())
			{
				// The array is read as: 0 start column, 1 left offset, 2 start row, 3 top offset,
				// 4 end column, 6 end row, 8 width, 9 height. Indexes 5 and 7 are not used here.
				double[] position = shape.GetPlacementValues();
				this.startRow = (int)position[2];
				this.startColumn = (int)position[0];
				this.top = position[3];
				this.left = position[1];
				this.endRow = (int)position[6];
				this.endColumn = (int)position[4];
				this.width = position[8];
				this.height = position[9];
				// This has to run after the fields above are set, because it reads them through
				// the getters.
				this.CalculateCellArea();
			}
		}

		public double Top
		{
			get
			{
				return this.top;
			}
			set
			{
				this.top = value;
			}
		}

		public double Left
		{
			get
			{
				return this.left;
			}
			set
			{
				this.left = value;
			}
		}

		[SpecialName]
		public int GetStartRow()
		{
			return this.startRow;
		}

		[SpecialName]
		public int GetEndRow()
		{
			return this.endRow;
		}

		[SpecialName]
		public int GetStartColumn()
		{
			return this.startColumn;
		}

		[SpecialName]
		public int GetEndColumn()
		{
			return this.endColumn;
		}

		public double Width
		{
			get
			{
				return this.width;
			}
			set
			{
				this.width = value;
			}
		}

		public double Height
		{
			get
			{
				return this.height;
			}
			set
			{
				this.height = value;
			}
		}

		internal MsoDrawingType MsoDrawingType
		{
			get
			{
				return this.shape.MsoDrawingType;
			}
		}

		[SpecialName]
		internal Shape GetShape()
		{
			return this.shape;
		}

		[SpecialName]
		internal CellArea GetCellArea()
		{
			return this.cellArea;
		}

		/// <summary>
		/// Starts from the anchor's start and end cells and then only grows the area, so the anchor
		/// cells always stay inside it.
		/// </summary>
		private void CalculateCellArea()
		{
			this.cellArea = default(CellArea);
			this.cellArea.StartColumn = this.GetStartColumn();
			this.cellArea.EndColumn = this.GetEndColumn();
			this.cellArea.StartRow = this.GetStartRow();
			this.cellArea.EndRow = this.GetEndRow();
			if (this.GetShape() is CommentShape)
			{
				CommentShape commentShape = (CommentShape)this.GetShape();
				this.IncludeCell(commentShape.Comment.Column, commentShape.Comment.Row);
			}
			// Only these three callout shapes have a pointer tip that can reach outside the anchor
			// cells.
			if (this.GetShape().AutoShapeType == AutoShapeType.RoundedRectangularCallout || this.GetShape().AutoShapeType == AutoShapeType.RectangularCallout || this.GetShape().AutoShapeType == AutoShapeType.OvalCallout)
			{
				this.IncludeCalloutPointer();
			}
		}

		/// <summary>
		/// First finds the pointer tip as an offset from the shape's top-left corner. It then walks
		/// outward from the start cell, one column or row at a time, until the pixel distance
		/// covered passes that offset.
		/// </summary>
		private void IncludeCalloutPointer()
		{
			float pointerX = 0f;
			float pointerY = 0f;
			// Large-grid workbooks take the tip from "val" guides, measured from the shape's
			// centre in units of 100000. For example, width 200 with a guide of -20000 gives 100 +
			// 200 × -0.2 = 60. Other workbooks take adjust values in units of 21600, measured from
			// the corner.
			if (this.GetShape().GetWorksheets().Workbook.UsesLargeGrid())
			{
				Geometry geometry = this.shape.geometry;
				if (geometry != null && geometry.adjustGuides != null && geometry.adjustGuides.Count >= 2)
				{
					ArrayList adjustValues = new ArrayList();
					foreach (GeometryItem item in geometry.adjustGuides)
					{
						string formula = item.Formula.ToLower();
						if (formula.StartsWith("val"))
						{
							string valueText = formula.Substring(4).Trim();
							if (NumberParser.IsWholeNumber(valueText))
							{
								adjustValues.Add(int.Parse(valueText));
							}
						}
					}
					if (adjustValues.Count >= 2)
					{
						pointerX = (float)(this.shape.Width / 2) + (float)this.shape.Width * (Convert.ToSingle(adjustValues[0]) / 100000f);
						pointerY = (float)(this.shape.Height / 2) + (float)this.shape.Height * (Convert.ToSingle(adjustValues[1]) / 100000f);
					}
					else
					{
						pointerX = (float)(this.shape.Width / 2) + (float)this.shape.Width * -0.20473f;
						pointerY = (float)(this.shape.Height / 2) + (float)this.shape.Height * 0.61957f;
					}
				}
				else
				{
					pointerX = (float)(this.shape.Width / 2) + (float)this.shape.Width * -0.20473f;
					pointerY = (float)(this.shape.Height / 2) + (float)this.shape.Height * 0.61957f;
				}
			}
			else
			{
				Snapshots.ShapeProperties properties = this.GetShape().GetShapeProperties();
				if (properties.HasProperty(ShapePropertyId.AdjustValue1) && properties.HasProperty(ShapePropertyId.AdjustValue2))
				{
					float adjustX = properties.GetPropertyValue(ShapePropertyId.AdjustValue1);
					float adjustY = properties.GetPropertyValue(ShapePropertyId.AdjustValue2);
					// For example, width 100 with an adjust value of 10800 puts the tip at 50.
					pointerX = (float)this.shape.Width * (adjustX / 21600f);
					pointerY = (float)this.shape.Height * (adjustY / 21600f);
				}
				else
				{
					pointerX = (float)this.shape.Width * 0.051435184f;
					pointerY = (float)this.shape.Height * 1.2056018f;
				}
			}
			Cells cells = this.GetShape().GetWorksheet().Cells;
			int column = this.cellArea.StartColumn;
			if (pointerX > 0f)
			{
				// The offset starts at the right edge of the start column, measured from the
				// shape's left edge. With column width 64 and Left 20, the offset is 44. A tip at
				// 100 moves one column, and the offset becomes 108, which stops the loop.
				int offset = cells.GetColumnWidthPixel(column) - this.GetShape().Left;
				while ((float)offset < pointerX)
				{
					column++;
					offset += cells.GetColumnWidthPixel(column);
				}
			}
			else if (pointerX < 0f)
			{
				// A negative tip starts at the left edge of the start column. Each step to the
				// left subtracts the width of the column just entered.
				int offset = -this.GetShape().Left;
				while ((float)offset > pointerX)
				{
					column--;
					offset -= cells.GetColumnWidthPixel(column);
				}
			}
			int row = this.cellArea.StartRow;
			if (pointerY > 0f)
			{
				// Rows follow the same rule as columns, using row heights and the shape's Top.
				int offset = cells.GetRowHeightPixel(row) - this.GetShape().Top;
				while ((float)offset < pointerY)
				{
					row++;
					offset += cells.GetRowHeightPixel(row);
				}
			}
			else if (pointerY < 0f)
			{
				int offset = -this.GetShape().Top;
				while ((float)offset > pointerY)
				{
					row--;
					offset -= cells.GetRowHeightPixel(row);
				}
			}
			this.IncludeCell(column, row);
		}

		/// <summary>
		/// Grows the area on each side as needed so that the given cell is inside it. It never
		/// shrinks the area.
		/// </summary>
		private void IncludeCell(int column, int row)
		{
			if (column < this.cellArea.StartColumn)
			{
				this.cellArea.StartColumn = column;
			}
			if (column > this.cellArea.EndColumn)
			{
				this.cellArea.EndColumn = column;
			}
			if (row < this.cellArea.StartRow)
			{
				this.cellArea.StartRow = row;
			}
			if (row > this.cellArea.EndRow)
			{
				this.cellArea.EndRow = row;
			}
		}

		private int startRow;

		private int startColumn;

		private double top;

		private double left;

		private double width;

		private double height;

		private int endRow;

		private CellArea cellArea;

		private int endColumn;

		private Shape shape;

		private int index;

		internal ArrayList children;

		internal bool isHidden;

		private string name;
	}
}
