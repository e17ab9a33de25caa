/*
 * Group box shape that finds which other ungrouped shapes in its collection lie inside its bounds.
 * Cell-anchored shapes (Move or MoveAndSize) are compared by cell anchors, with pixel offsets
 * breaking ties. Free-floating shapes are compared by absolute corner positions. An enclosed group
 * also brings along its members.
 */
namespace Aspose.Cells.Drawing
{
	using App.Formatting.Tokens;
	using System.Collections;
	using System.Runtime.InteropServices;

	[ComVisible(true)]
	public class GroupBox : Shape
	{
		private bool shadow;
		public bool Shadow
		{
			get
			{
				return this.shadow;
			}
			set
			{
				this.shadow = value;
			}
		}

		internal ArrayList GetEnclosedShapes()
		{
			ArrayList arrayList = new ArrayList();
			PlacementType placement = base.Placement;
			// Placement is switched to MoveAndSize only while the anchors are read and then
			// restored, so the box's own setting is left as it was.
			base.Placement = PlacementType.MoveAndSize;
			int upperLeftRow = base.UpperLeftRow;
			int top = base.Top;
			int upperLeftColumn = base.UpperLeftColumn;
			int left = base.Left;
			int lowerRightRow = base.LowerRightRow;
			int bottom = base.Bottom;
			int lowerRightColumn = base.LowerRightColumn;
			int right = base.Right;
			base.Placement = placement;
			// The box's absolute bounds stay -1 until the first free-floating shape needs them, so
			// they are computed at most once per call.
			int groupTop = -1;
			int groupLeft = -1;
			int groupRight = -1;
			int groupBottom = -1;
			foreach (Shape shape in base.Shapes)
			{
				if (shape != this && !shape.IsInGroup())
				{
					bool enclosed = false;
					PlacementType placement2 = shape.Placement;
					if (placement2 == PlacementType.Move || placement2 == PlacementType.MoveAndSize)
					{
						int upperLeftRow2 = shape.UpperLeftRow;
						int top2 = shape.Top;
						int upperLeftColumn2 = shape.UpperLeftColumn;
						int left2 = shape.Left;
						// The upper-left corner is inside when its row is later, or the same row
						// with an offset at least as large. For example, row 3 offset 10 against
						// the box's row 3 offset 5 passes. Columns are checked the same way.
						if (upperLeftRow2 > upperLeftRow || (upperLeftRow2 == upperLeftRow && top2 >= top))
						{
							if (upperLeftColumn2 > upperLeftColumn || (upperLeftColumn2 == upperLeftColumn && left2 >= left))
							{
								placement = shape.Placement;
								shape.Placement = PlacementType.MoveAndSize;
								int lowerRightRow2 = shape.LowerRightRow;
								int bottom2 = shape.Bottom;
								int lowerRightColumn2 = shape.LowerRightColumn;
								int right2 = shape.Right;
								// The lower-right corner must be at or before the box's, with the
								// same row-then-offset tie-break.
								if (lowerRightRow2 < lowerRightRow || (lowerRightRow2 == lowerRightRow && bottom2 <= bottom))
								{
									if (lowerRightColumn2 < lowerRightColumn || (lowerRightColumn2 == lowerRightColumn && right2 <= right))
									{
										enclosed = true;
									}
								}
								shape.Placement = placement;
							}
						}
					}
					else if (placement2 == PlacementType.FreeFloating)
					{
						if (groupTop == -1)
						{
							groupTop = this.TopToCorner;
							groupLeft = this.LeftToCorner;
							groupRight = groupLeft + base.Width;
							groupBottom = groupTop + base.Height;
						}
						int topToCorner = shape.TopToCorner;
						int leftToCorner = shape.LeftToCorner;
						int shapeRight = leftToCorner + shape.Width;
						int shapeBottom = topToCorner + shape.Height;
						// Edges lying exactly on the box's edges still count as enclosed.
						if (topToCorner >= groupTop && shapeBottom <= groupBottom && leftToCorner >= groupLeft && shapeRight <= groupRight)
						{
							enclosed = true;
						}
					}
					if (enclosed)
					{
						arrayList.Add(shape);
						// Members of an enclosed group follow it in the list, so the result is
						// flat.
						if (shape.IsGroup)
						{
							arrayList.AddRange(((GroupShape)shape).GetGroupedShapes());
						}
					}
				}
			}
			return arrayList;
		}

		internal void Copy(GroupBox source, CopyOptions copyOptions)
		{
			base.Copy(source, copyOptions);
			this.shadow = source.shadow;
		}

		internal GroupBox(Aspose.Cells.Drawing.ShapeCollection collection) : base(collection, Aspose.Cells.Drawing.MsoDrawingType.GroupBox, collection)
		{
			this.richText = new RichTextCell(this);
		}
	}
}
