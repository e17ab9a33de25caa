/*
 * Builds a drawable model from one worksheet shape and renders it to a stream or bitmap, or
 * measures its bounds. Every entry point first sends charts to the chart's own image or rectangle
 * code. For any other shape, it may switch to the linked shape named by drawnAsShapeName and then
 * creates a ShapeElement from ConvertShapeType. LoadShapeProperties fills that element, recursing
 * into grouped children in z-order and calling per-type loaders for text, fill, line, rotation,
 * flip and geometry. CreateGraphicsContext sizes the image from the element's image bounds and
 * asks ImageRenderFactory for a renderer. LoadShapeProperties copies the shape's isChanged flag
 * into the element and then clears it on the shape.
 */
using System;
using System.Collections;
using Aspose.Cells;
using Aspose.Cells.Rendering;
using App.Formatting.Tokens;
using App.Records;
using App.DrawingSurfaces;
using App.Shapes;
using FontData;
using Shapes;
using Snapshots;
using TextRun = App.Shapes.TextRun;

namespace ShapeExport
{
	/// <summary>
	/// Holds only static methods and no fields. All working state travels on the ShapeElement
	/// passed between the loaders, so calls for different shapes share nothing here.
	/// </summary>
	internal class ShapeRenderer
	{
		/// <summary>
		/// A chart returns its ChartObject rectangle cast to float. Any other shape is loaded in
		/// full, and ComputeBounds sees X/Y as LoadShapeProperties set them. Unlike the export
		/// methods, this one does not follow drawnAsShapeName and does not move X/Y to the origin.
		/// </summary>
		internal static System.Drawing.RectangleF Calculate(Aspose.Cells.Drawing.Shape shape)
		{
			Aspose.Cells.Charts.Chart chart;
			if (shape.MsoDrawingType == Aspose.Cells.Drawing.MsoDrawingType.Chart)
			{
				chart = ((Aspose.Cells.Drawing.ChartShape)shape).GetChart();
				return new System.Drawing.RectangleF((float)chart.ChartObject.Left, (float)chart.ChartObject.Top, (float)chart.ChartObject.Width, (float)chart.ChartObject.Height);
			}
			ShapeElement element = new ShapeElement(ConvertShapeType(shape.MsoDrawingType));
			LoadShapeProperties(shape, element);
			element.ComputeBounds();
			return element.GetComputedBounds();
		}

		/// <summary>
		/// Writes the image to the stream and returns where the element's box sits inside that
		/// image. Charts return (0,0). An undrawable shape, or one with no renderer, returns
		/// PointF.Empty, which is also (0,0), so the caller cannot tell these cases apart by the
		/// point alone. X/Y are not reset here, so the offset carries the sheet position unless
		/// CreateGraphicsContext recentres a turned shape.
		/// </summary>
		internal static System.Drawing.PointF ExportShapeImage(System.IO.Stream stream, ImageOrPrintOptions options, Aspose.Cells.Drawing.Shape shape)
		{
			Aspose.Cells.Charts.Chart chart;
			if (shape.MsoDrawingType == Aspose.Cells.Drawing.MsoDrawingType.Chart)
			{
				chart = ((Aspose.Cells.Drawing.ChartShape)shape).GetChart();
				chart.ToImage(stream, options);
				return new System.Drawing.PointF(0f, 0f);
			}
			Aspose.Cells.Drawing.Shape linkedShape;
			// An empty name is treated like null. When the resolver finds no linked shape, the
			// original shape is drawn.
			if (shape.drawnAsShapeName != null && shape.drawnAsShapeName != "")
			{
				linkedShape = ShapeLinkResolver.FindLinkedShape(shape);
				if (linkedShape != null)
				{
					shape = linkedShape;
				}
			}
			ShapeElement element = new ShapeElement(ConvertShapeType(shape.MsoDrawingType));
			LoadShapeProperties(shape, element);
			// Returning here comes before any renderer is created, so nothing is written to the
			// stream.
			if (!element.IsDrawable())
			{
				return System.Drawing.PointF.Empty;
			}
			System.Drawing.Imaging.ImageFormat imageFormat = options.ImageFormat;
			IGraphicsContext context = CreateGraphicsContext(shape, element, stream, imageFormat, options);
			if (context != null)
			{
				context.DrawToStream();
				// X/Y are read after CreateGraphicsContext because that method may have rewritten
				// them to centre a turned shape.
				return new System.Drawing.PointF(element.X, element.Y);
			}
			return System.Drawing.PointF.Empty;
		}

		/// <summary>
		/// Same flow as ExportShapeImage, except that a top-level element is moved to the origin so
		/// the shape is drawn from the image's top-left corner. Nothing is returned.
		/// </summary>
		internal static void ToImage(System.IO.Stream stream, ImageOrPrintOptions options, Aspose.Cells.Drawing.Shape shape)
		{
			Aspose.Cells.Charts.Chart chart;
			if (shape.MsoDrawingType == Aspose.Cells.Drawing.MsoDrawingType.Chart)
			{
				chart = ((Aspose.Cells.Drawing.ChartShape)shape).GetChart();
				chart.ToImage(stream, options);
				return;
			}
			Aspose.Cells.Drawing.Shape linkedShape;
			if (shape.drawnAsShapeName != null && shape.drawnAsShapeName != "")
			{
				linkedShape = ShapeLinkResolver.FindLinkedShape(shape);
				if (linkedShape != null)
				{
					shape = linkedShape;
				}
			}
			ShapeElement element = new ShapeElement(ConvertShapeType(shape.MsoDrawingType));
			LoadShapeProperties(shape, element);
			// Only the outermost element is reset. LoadShapeProperties never sets IsInGroup on it,
			// so this branch is taken for each shape passed in directly.
			if (!element.IsInGroup)
			{
				element.X = 0f;
				element.Y = 0f;
			}
			if (!element.IsDrawable())
			{
				return;
			}
			System.Drawing.Imaging.ImageFormat imageFormat = options.ImageFormat;
			IGraphicsContext context = CreateGraphicsContext(shape, element, stream, imageFormat, options);
			if (context != null)
			{
				context.DrawToStream();
			}
		}

		/// <summary>
		/// Same flow as the stream overload but returns a bitmap. The result is null when the shape
		/// is not drawable or no renderer is made, and charts return the chart's own bitmap.
		/// </summary>
		internal static System.Drawing.Bitmap ToImage(ImageOrPrintOptions options, Aspose.Cells.Drawing.Shape shape)
		{
			Aspose.Cells.Charts.Chart chart;
			if (shape.MsoDrawingType == Aspose.Cells.Drawing.MsoDrawingType.Chart)
			{
				chart = ((Aspose.Cells.Drawing.ChartShape)shape).GetChart();
				return chart.ToImage(options);
			}
			Aspose.Cells.Drawing.Shape linkedShape;
			if (shape.drawnAsShapeName != null && shape.drawnAsShapeName != "")
			{
				linkedShape = ShapeLinkResolver.FindLinkedShape(shape);
				if (linkedShape != null)
				{
					shape = linkedShape;
				}
			}
			ShapeElement element = new ShapeElement(ConvertShapeType(shape.MsoDrawingType));
			LoadShapeProperties(shape, element);
			if (!element.IsInGroup)
			{
				element.X = 0f;
				element.Y = 0f;
			}
			if (!element.IsDrawable())
			{
				return null;
			}
			// Bmp is used instead of options.ImageFormat, and the stream argument is null, because
			// the renderer's result is taken as an in-memory bitmap by DrawToBitmap.
			System.Drawing.Imaging.ImageFormat imageFormat = System.Drawing.Imaging.ImageFormat.Bmp;
			IGraphicsContext context = CreateGraphicsContext(shape, element, null, imageFormat, options);
			if (context != null)
			{
				System.Drawing.Bitmap bitmap = context.DrawToBitmap();
				return bitmap;
			}
			return null;
		}

		/// <summary>
		/// Image size is the element's image bounds rounded up to whole pixels. For example, 100.2
		/// by 50.0 becomes 101 by 50. The render mode is always RasterMode here.
		/// </summary>
		private static IGraphicsContext CreateGraphicsContext(Aspose.Cells.Drawing.Shape shape, ShapeElement element, System.IO.Stream stream, System.Drawing.Imaging.ImageFormat imageFormat, ImageOrPrintOptions options)
		{
			int renderMode = ImageRenderFactory.RasterMode;
			System.Drawing.RectangleF bounds = element.GetImageBounds();
			System.Drawing.SizeF size = bounds.Size;
			// Math.Ceiling keeps a fractional edge inside the image, and because width and height
			// are already whole, the later int casts lose nothing.
			float width = (float)Math.Ceiling((double)size.Width);
			float height = (float)Math.Ceiling((double)size.Height);
			// A rotation that is a multiple of 360, for example 360 or 720, gives 0 here and skips
			// the recentring. For an image 120 wide and an element 100 wide, X becomes (120 - 100)
			// / 2 = 10.
			if (element.IsRotatedAnchor && element.Rotation % 360 != 0)
			{
				// A turned shape keeps its unturned size and is drawn turned about its centre, so
				// its box is centred in the image of the turned box.
				element.X = (width - element.Width) / 2f;
				element.Y = (height - element.Height) / 2f;
			}
			// The element is handed over with the X/Y set above, so the renderer draws with those
			// coordinates.
			return ImageRenderFactory.CreateRenderer(renderMode, (int)width, (int)height, imageFormat, options, stream, element);
		}

		/// <summary>
		/// Walks up the group chain from the shape, adding each level's LeftInShape/TopInShape
		/// scaled by that parent's width or height divided by 4000. For example, LeftInShape 1000
		/// inside a parent 200 wide adds 1000 * 200 / 4000 = 50. The outermost group's own Left/Top
		/// is never added, so the result is measured from the outermost group.
		/// </summary>
		private static float[] GetGroupOffset(Aspose.Cells.Drawing.Shape shape)
		{
			float offsetX = 0f;
			float offsetY = 0f;
			Aspose.Cells.Drawing.Shape current = shape;
			while (current.IsInGroup())
			{
				Aspose.Cells.Drawing.Shape parent = (Aspose.Cells.Drawing.Shape)current.GetGroup();
				offsetX += (float)current.LeftInShape * (float)parent.Width / 4000f;
				offsetY += (float)current.TopInShape * (float)parent.Height / 4000f;
				current = parent;
			}
			// Returns a two-element array with x offset in slot 0 and y offset in slot 1, which
			// LoadShapeProperties reads back by index.
			float[] array = new float[2];
			array[0] = offsetX;
			array[1] = offsetY;
			return array;
		}

		/// <summary>
		/// Moves X/Y only for ungrouped shapes of the listed auto shape types, or for ungrouped
		/// rotated-anchor rectangles. When the normalised angle falls in [45, 135) or [225, 315),
		/// the box is shifted by half the width–height difference, with X and Y moving in opposite
		/// directions. Width and height themselves are not touched here.
		/// </summary>
		private static void AdjustRotatedBounds(Aspose.Cells.Drawing.Shape shape, ShapeElement element)
		{
			bool adjust = false;
			Aspose.Cells.Drawing.AutoShapeType type;
			if (!shape.IsInGroup())
			{
				type = shape.AutoShapeType;
				if (type == Aspose.Cells.Drawing.AutoShapeType.Line || type == Aspose.Cells.Drawing.AutoShapeType.StraightConnector ||
					type == Aspose.Cells.Drawing.AutoShapeType.RightArrow ||
					type == Aspose.Cells.Drawing.AutoShapeType.SnipSameSideCornerRectangle ||
					type == Aspose.Cells.Drawing.AutoShapeType.RoundedRectangle)
				{
					adjust = true;
				}
				if (shape.IsRotatedAnchor())
				{
					type = shape.AutoShapeType;
					if (type == Aspose.Cells.Drawing.AutoShapeType.Rectangle)
					{
						adjust = true;
					}
				}
			}
			if (adjust)
			{
				double rotationAngle = (double)shape.RotationAngle;
				// The C# % keeps the sign of the dividend, so -90 % 360 is -90. Adding 360 turns
				// it into 270, putting every angle in [0, 360) before the range tests.
				rotationAngle %= 360.0;
				if (rotationAngle < 0.0)
				{
					rotationAngle += 360.0;
				}
				// For width 200 and height 100 at 90 degrees, the difference is 100, so X gains 50
				// and Y loses 50. The division is integer, so a difference of 101 moves each by
				// 50.
				int difference = Math.Abs(shape.Width - shape.Height);
				if (shape.Width > shape.Height)
				{
					if ((rotationAngle >= 45.0 && rotationAngle < 135.0) || (rotationAngle >= 225.0 && rotationAngle < 315.0))
					{
						element.X += difference / 2;
						element.Y -= difference / 2;
					}
					// Wide shapes stop here. Tall shapes and square ones take the branch below,
					// and for a square the difference is 0, so nothing moves.
					return;
				}
				else if ((rotationAngle >= 45.0 && rotationAngle < 135.0) || (rotationAngle >= 225.0 && rotationAngle < 315.0))
				{
					element.X -= difference / 2;
					element.Y += difference / 2;
				}
			}
		}

		/// <summary>
		/// Fills the element from the shape in a fixed order: text margins, early exits, position,
		/// rotated-box adjustment, size, shared settings, per-type data, and then fill, line and
		/// flip. Margins and SourceShape are set even when a later early return skips everything
		/// else. Those early returns also skip the isChanged copy and reset at the end.
		/// </summary>
		internal static void LoadShapeProperties(Aspose.Cells.Drawing.Shape shape, ShapeElement element)
		{
			Aspose.Cells.Drawing.MsoTextFrame textFrame = shape.TextFrame;
			TextMargins margins = new TextMargins();
			element.SourceShape = shape;
			// Each margin converts points to pixels as points × DPI / 72 and then truncates. For
			// example, 3.6 pt at 96 DPI gives 4.8, which is stored as 4.
			margins.LeftMargin = (int)(textFrame.LeftMarginPt * (double)shape.GetWorksheets().GetDpi() / 72.0);
			margins.TopMargin = (int)(textFrame.TopMarginPt * (double)shape.GetWorksheets().GetVerticalDpi() / 72.0);
			margins.RightMargin = (int)(textFrame.RightMarginPt * (double)shape.GetWorksheets().GetVerticalDpi() / 72.0);
			margins.BottomMargin = (int)(textFrame.BottomMarginPt * (double)shape.GetWorksheets().GetVerticalDpi() / 72.0);
			element.SetTextMargins(margins);
			// A None kind keeps only the margins and SourceShape set above. It gets no position,
			// size, fill or line.
			if (element.Type == ShapeKind.None)
			{
				return;
			}
			if (shape.IsHidden)
			{
				return;
			}
			// The rotated bounds are computed before the size check but are used only below, for
			// ungrouped shapes without a rotated anchor, where slots 2 and 3 give width and
			// height.
			int[] bounds = shape.GetRotatedBounds((double)shape.RotationAngle);
			if (!HasDrawableSize(shape))
			{
				return;
			}
			// Ungrouped shapes take their sheet Left/Top. Grouped shapes take the offset
			// accumulated up to the outermost group, so children are placed relative to that
			// group.
			if (!shape.IsInGroup())
			{
				element.X = (float)shape.Left;
				element.Y = (float)shape.Top;
			}
			else
			{
				float[] offset = GetGroupOffset(shape);
				element.X = offset[0];
				element.Y = offset[1];
			}
			// This must run after X/Y are assigned, because it adjusts them in place. Assigning
			// position after it would discard the adjustment.
			AdjustRotatedBounds(shape, element);
			// Ungrouped, unrotated shapes use the rotated-bounds size. Grouped shapes and
			// rotated-anchor shapes keep their raw Width/Height.
			if (!shape.IsInGroup() && !shape.IsRotatedAnchor())
			{
				element.Width = (float)bounds[2];
				element.Height = (float)bounds[3];
			}
			else
			{
				element.Width = (float)shape.Width;
				element.Height = (float)shape.Height;
			}
			element.IsRotatedAnchor = shape.IsRotatedAnchor();
			element.AutoShapeType = shape.AutoShapeType;
			element.SetWorkbook(shape.GetWorksheets().Workbook);
			element.SetWorksheet(shape.GetWorksheet());
			element.SetIgnoreRotation(shape.IgnoresRotation());

			// Drawing types with no case here, such as Chart, load nothing type-specific, but they
			// still reach the fill, line and flip steps below.
			switch (shape.MsoDrawingType)
			{
			case Aspose.Cells.Drawing.MsoDrawingType.Group:
				Aspose.Cells.Drawing.GroupShape groupShape = (Aspose.Cells.Drawing.GroupShape)shape;
				// Insertion sort by ZOrderPosition, so children are added from lowest to highest.
				// A child is inserted only before a strictly greater position, so equal positions
				// keep the order GetGroupedShapes returned. For example, positions 3, 1, 2 become
				// 1, 2, 3.
				ArrayList sortedShapes = new ArrayList();
				foreach (Aspose.Cells.Drawing.Shape groupedShape in groupShape.GetGroupedShapes())
				{
					if (sortedShapes.Count == 0)
					{
						sortedShapes.Add(groupedShape);
					}
					else
					{
						bool inserted = false;
						for (int i = 0; i < sortedShapes.Count; i++)
						{
							if (((Aspose.Cells.Drawing.Shape)sortedShapes[i]).ZOrderPosition > groupedShape.ZOrderPosition)
							{
								sortedShapes.Insert(i, groupedShape);
								inserted = true;
								break;
							}
						}
						if (!inserted)
						{
							sortedShapes.Add(groupedShape);
						}
					}
				}
				for (int j = 0; j < sortedShapes.Count; j++)
				{
					Aspose.Cells.Drawing.Shape child = (Aspose.Cells.Drawing.Shape)sortedShapes[j];
					ShapeElement childElement = new ShapeElement(ConvertShapeType(child.MsoDrawingType));
					// Each child points back to this element and sets IsInGroup. Because of that,
					// ToImage leaves its X/Y alone and only resets the outermost element to the
					// origin.
					childElement.parent = element;
					childElement.IsInGroup = true;
					if (child.MsoDrawingType == Aspose.Cells.Drawing.MsoDrawingType.Chart)
					{
						childElement.IsGroupedChart = true;
						childElement.Chart = ((Aspose.Cells.Drawing.ChartShape)sortedShapes[j]).GetChart();
					}
					// The recursive call means nested groups load their own children in the same
					// way, each under its own parent element.
					LoadShapeProperties(child, childElement);
					element.Children.Add(childElement);
				}
				break;
			case Aspose.Cells.Drawing.MsoDrawingType.Line:
				Aspose.Cells.Drawing.LineShape lineShape = (Aspose.Cells.Drawing.LineShape)shape;
				LoadArrowheads(lineShape, element);
				LoadFlipMode(shape, element);
				LoadRotation(shape, element);
				break;
			case Aspose.Cells.Drawing.MsoDrawingType.Rectangle:
				Aspose.Cells.Drawing.RectangleShape rectangleShape = (Aspose.Cells.Drawing.RectangleShape)shape;
				LoadText(rectangleShape.GetRichText(), element);
				LoadRotation(shape, element);
				break;
			case Aspose.Cells.Drawing.MsoDrawingType.Oval:
				Aspose.Cells.Drawing.Oval oval = (Aspose.Cells.Drawing.Oval)shape;
				LoadText(oval.GetRichText(), element);
				LoadRotation(shape, element);
				break;
			case Aspose.Cells.Drawing.MsoDrawingType.Arc:
				LoadFlipMode(shape, element);
				LoadArrowheads(shape, element);
				LoadText(shape.GetRichText(), element);
				LoadAdjustValues(shape, element);
				LoadRotation(shape, element);
				break;
			case Aspose.Cells.Drawing.MsoDrawingType.TextBox:
				Aspose.Cells.Drawing.TextBox textBox = (Aspose.Cells.Drawing.TextBox)shape;
				LoadText(textBox.GetRichText(), element);
				// With AutoSize on, the measured text size replaces the width and height set
				// earlier. This happens after LoadText and before rotation is read.
				if (textBox.TextFrame.AutoSize)
				{
					int[] size = TextMeasure.ComputeTextSize(textBox);
					element.Width = size[0];
					element.Height = size[1];
				}
				LoadRotation(shape, element);
				break;
			case Aspose.Cells.Drawing.MsoDrawingType.Button:
				Aspose.Cells.Drawing.Button button = (Aspose.Cells.Drawing.Button)shape;
				LoadText(button.GetRichText(), element);
				break;
			case Aspose.Cells.Drawing.MsoDrawingType.CheckBox:
				Aspose.Cells.Drawing.CheckBox checkBox = (Aspose.Cells.Drawing.CheckBox)shape;
				LoadText(checkBox.GetRichText(), element);
				// Unchecked, Checked and Mixed each map to their own state, and any other value
				// counts as unchecked.
				element.SetCheckState(ConvertCheckValue(checkBox.CheckedValue));
				break;
			case Aspose.Cells.Drawing.MsoDrawingType.RadioButton:
				Aspose.Cells.Drawing.RadioButton radioButton = (Aspose.Cells.Drawing.RadioButton)shape;
				LoadText(radioButton.GetRichText(), element);
				// A radio button has only two states here: checked or unchecked.
				if (radioButton.IsChecked)
				{
					element.SetCheckState(CheckState.const_1);
				}
				else
				{
					element.SetCheckState(CheckState.const_0);
				}
				break;
			case Aspose.Cells.Drawing.MsoDrawingType.Label:
				Aspose.Cells.Drawing.Label label = (Aspose.Cells.Drawing.Label)shape;
				LoadText(label.GetRichText(), element);
				break;
			case Aspose.Cells.Drawing.MsoDrawingType.Spinner:
				Aspose.Cells.Drawing.Spinner spinner = (Aspose.Cells.Drawing.Spinner)shape;
				// Spinners and scroll bars carry only their value range and current value. They
				// get no text and no rotation.
				element.CurrentValue = spinner.CurrentValue;
				element.Min = spinner.Min;
				element.Max = spinner.Max;
				break;
			case Aspose.Cells.Drawing.MsoDrawingType.ScrollBar:
				Aspose.Cells.Drawing.ScrollBar scrollBar = (Aspose.Cells.Drawing.ScrollBar)shape;
				element.CurrentValue = scrollBar.CurrentValue;
				element.Min = scrollBar.Min;
				element.Max = scrollBar.Max;
				break;
			case Aspose.Cells.Drawing.MsoDrawingType.ListBox:
				Aspose.Cells.Drawing.ListBox listBox = (Aspose.Cells.Drawing.ListBox)shape;
				// Items are read only when an input range is named. A selection is also copied
				// only in that case.
				if (listBox.InputRange != null && listBox.InputRange != "")
				{
					Aspose.Cells.Range range = listBox.GetInputRange();
					if (range != null)
					{
						// One item is added for each row of the range, read from its first column
						// only. A missing cell adds an empty string, so item positions still match
						// row positions.
						for (int k = range.Area.StartRow; k <= range.Area.EndRow; k++)
						{
							Aspose.Cells.Cell cell = range.cells_0.CheckCell(k, range.Area.StartColumn);
							if (cell == null)
							{
								element.GetItems().Add("");
							}
							else
							{
								element.GetItems().Add(cell.GetDisplayString());
							}
						}
					}
					// The selection list is copied only when one exists, so an empty selection
					// leaves the element's default.
					if (listBox.GetSelectedList() != null)
					{
						element.SetSelectedItems(listBox.GetSelectedList());
					}
				}
				break;
			case Aspose.Cells.Drawing.MsoDrawingType.GroupBox:
				Aspose.Cells.Drawing.GroupBox groupBox = (Aspose.Cells.Drawing.GroupBox)shape;
				LoadText(groupBox.GetRichText(), element);
				break;
			case Aspose.Cells.Drawing.MsoDrawingType.ComboBox:
				Aspose.Cells.Drawing.ComboBox comboBox = (Aspose.Cells.Drawing.ComboBox)shape;
				// Same item loading as the list box. The single selected value is copied only when
				// it is not null.
				if (comboBox.InputRange != null && comboBox.InputRange != "")
				{
					Aspose.Cells.Range range = comboBox.GetInputRange();
					if (range != null)
					{
						for (int l = range.Area.StartRow; l <= range.Area.EndRow; l++)
						{
							Aspose.Cells.Cell cell = range.cells_0.CheckCell(l, range.Area.StartColumn);
							if (cell == null)
							{
								element.GetItems().Add("");
							}
							else
							{
								element.GetItems().Add(cell.GetDisplayString());
							}
						}
					}
					if (comboBox.SelectedValue != null)
					{
						element.SetSelectedValue(comboBox.SelectedValue);
					}
				}
				break;
			case Aspose.Cells.Drawing.MsoDrawingType.Picture:
			// Pictures and OLE objects take only rotation here. Their fill and line come from the
			// shared steps after the switch.
			case Aspose.Cells.Drawing.MsoDrawingType.OleObject:
				LoadRotation(shape, element);
				break;
			case Aspose.Cells.Drawing.MsoDrawingType.Comment:
				Aspose.Cells.Drawing.CommentShape commentShape = (Aspose.Cells.Drawing.CommentShape)shape;
				// The comment's cell position and its upper-left anchor cell are stored before the
				// comment text is loaded.
				LoadCommentPosition(commentShape, element);
				LoadText(commentShape.GetComment().GetRichText(), element);
				break;
			case Aspose.Cells.Drawing.MsoDrawingType.Unknown:
				LoadFlipMode(shape, element);
				LoadText(shape.GetRichText(), element);
				LoadAdjustValues(shape, element);
				LoadRotation(shape, element);
				break;
			// CellsDrawing loads the most data: flip, arrowheads, adjust values, text, rotation,
			// custom geometry, text effect and extended line format.
			case Aspose.Cells.Drawing.MsoDrawingType.CellsDrawing:
				LoadFlipMode(shape, element);
				LoadArrowheads((Aspose.Cells.Drawing.CellsDrawing)shape, element);
				LoadAdjustValues(shape, element);
				LoadText(shape.GetRichText(), element);
				LoadRotation(shape, element);
				LoadCustomGeometry(shape, element);
				LoadTextEffect(shape, element);
				LoadLineFormat(shape, element);
				break;
			}
			// These three run for every shape that passed the early returns, including groups,
			// after all type-specific data has been set.
			LoadFill(shape, element);
			LoadLine(shape, element);
			ApplyFlip(shape, element);
			// The flag is copied first and then cleared on the shape, so a second load of an
			// unchanged shape passes false.
			element.SetChanged(shape.isChanged);
			shape.isChanged = false;
		}

		/// <summary>
		/// Copies the record's horizontal and vertical flip flags as two booleans. LoadFlipMode,
		/// for some types, also encodes the same flags into one FlipMode number.
		/// </summary>
		private static void ApplyFlip(Aspose.Cells.Drawing.Shape shape, ShapeElement element)
		{
			element.SetFlippedHorizontally(shape.GetRecord().GetFlags().IsFlippedHorizontally());
			element.SetFlippedVertically(shape.GetRecord().GetFlags().IsFlippedVertically());
		}

		/// <summary>
		/// Copies each path point's X/Y into a System.Drawing.Point, in collection order. An empty
		/// collection gives an empty list.
		/// </summary>
		private static System.Collections.ArrayList ConvertPathPoints(Aspose.Cells.Drawing.Shape shape, Aspose.Cells.Drawing.ShapePathPointCollection pathPoints)
		{
			System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
			for (int i = 0; i < pathPoints.Count; i++)
			{
				Aspose.Cells.Drawing.ShapePathPoint pathPoint = pathPoints[i];
				System.Drawing.Point point = new System.Drawing.Point(pathPoint.X, pathPoint.Y);
				arrayList.Add(point);
			}
			return arrayList;
		}

		/// <summary>
		/// Without custom geometry, or with no paths, the method returns before SetCustomGeometry,
		/// so the element keeps its previous geometry. If paths exist but none is drawn, an empty
		/// path list is stored.
		/// </summary>
		private static void LoadCustomGeometry(Aspose.Cells.Drawing.Shape shape, ShapeElement element)
		{
			if (!shape.HasCustomGeometry())
			{
				return;
			}
			Aspose.Cells.Drawing.CustomGeometry customGeometry = (Aspose.Cells.Drawing.CustomGeometry)shape.GetGeometry();
			Aspose.Cells.Drawing.ShapePathCollection paths = customGeometry.Paths;
			CustomGeometryData geometryData = new CustomGeometryData();
			Aspose.Cells.Drawing.ShapeSegmentPathCollection segmentPaths = null;
			ArrayList pathList = new ArrayList();
			if (paths.Count == 0)
			{
				return;
			}
			foreach (Aspose.Cells.Drawing.ShapePath path in paths)
			{
				// Only paths with isDrawn set are carried over. The others are dropped along with
				// their segments.
				if (path.isDrawn)
				{
					ArrayList segmentList = new ArrayList();
					GeometryPath geometryPath = new GeometryPath();
					GeometrySegment segment = null;
					// Each segment keeps its type and points in the original order, so the
					// renderer sees the same move, line, curve and close sequence.
					segmentPaths = path.PathSegementList;
					foreach (Aspose.Cells.Drawing.ShapeSegmentPath segmentPath in segmentPaths)
					{
						segment = new GeometrySegment();
						segment.Type = ConvertPathSegmentType(segmentPath.Type);
						segment.SetPoints(ConvertPathPoints(shape, segmentPath.Points));
						segmentList.Add(segment);
					}
					geometryPath.SetSegments(segmentList);
					// Width is taken from width and height from height.
					geometryPath.Width = path.width;
					geometryPath.Height = path.height;
					pathList.Add(geometryPath);
				}
			}
			geometryData.SetPaths(pathList);
			element.SetCustomGeometry(geometryData);
		}

		/// <summary>
		/// Segment types not listed map to Unknown.
		/// </summary>
		private static PathSegmentKind ConvertPathSegmentType(Aspose.Cells.Drawing.ShapePathType pathType)
		{
			switch (pathType)
			{
			case Aspose.Cells.Drawing.ShapePathType.LineTo:
				return PathSegmentKind.const_0;
			case Aspose.Cells.Drawing.ShapePathType.CubicBezierCurveTo:
				return PathSegmentKind.const_1;
			case Aspose.Cells.Drawing.ShapePathType.MoveTo:
				return PathSegmentKind.const_2;
			case Aspose.Cells.Drawing.ShapePathType.Close:
				return PathSegmentKind.const_3;
			case Aspose.Cells.Drawing.ShapePathType.End:
				return PathSegmentKind.const_4;
			case Aspose.Cells.Drawing.ShapePathType.ArcTo:
				return PathSegmentKind.const_5;
			}
			return PathSegmentKind.Unknown;
		}

		/// <summary>
		/// Only adjust guides whose lower-cased formula starts with "val" are used, reading the
		/// text from the fifth character on. For example, "val 50000" yields "50000", which is
		/// added as 50000. The values list is created only when the first value qualifies, so a
		/// shape with none leaves adjustValues null.
		/// </summary>
		private static void LoadAdjustValues(Aspose.Cells.Drawing.Shape shape, ShapeElement element)
		{
			if (shape.geometry == null)
			{
				return;
			}
			Aspose.Cells.Drawing.Geometry geometry = shape.geometry;
			if (geometry.adjustGuides != null)
			{
				foreach (GeometryItem item in geometry.adjustGuides)
				{
					string name = item.Formula.ToLower();
					if (name.StartsWith("val"))
					{
						string value = name.Substring(4).Trim();
						// Text that is not a whole number is skipped, so later values shift down
						// in the list.
						if (NumberParser.IsWholeNumber(value))
						{
							if (element.adjustValues == null)
							{
								element.adjustValues = new GeometryValues();
							}
							element.adjustValues.Values.Add(int.Parse(value));
						}
					}
				}
			}
		}

		private static bool HasDrawableSize(Aspose.Cells.Drawing.Shape shape)
		{
			if (shape.MsoDrawingType != Aspose.Cells.Drawing.MsoDrawingType.RadioButton)
			{
				if (shape.MsoDrawingType != Aspose.Cells.Drawing.MsoDrawingType.CheckBox)
				{
					switch (shape.AutoShapeType)
					{
					case Aspose.Cells.Drawing.AutoShapeType.NotPrimitive:
					case Aspose.Cells.Drawing.AutoShapeType.Line:
					case Aspose.Cells.Drawing.AutoShapeType.StraightConnector:
					case Aspose.Cells.Drawing.AutoShapeType.ElbowConnector:
						if (shape.Width == 0 && shape.Height == 0)
						{
							return false;
						}
						return shape.Width >= 0 && shape.Height >= 0;
					}
					return shape.Width > 0 && shape.Height > 0;
				}
			}
			return true;
		}

		/// <summary>
		/// Alpha is (1 - transparency) × 255, truncated. For example, 0.5 gives 127 and 0 gives
		/// 255. A transparency outside 0..1 gives an alpha outside 0..255, which Color.FromArgb
		/// rejects with an exception.
		/// </summary>
		private static System.Drawing.Color ApplyTransparency(double transparency, System.Drawing.Color color)
		{
			int alpha = (int)((1.0 - transparency) * 255.0);
			return System.Drawing.Color.FromArgb(alpha, color);
		}

		/// <summary>
		/// Fill settings are attached first. Solid and Automatic detach them again so that the
		/// plain colour is used, while Gradient, Texture and Pattern keep them with a fill kind
		/// set. A fill type not listed leaves the settings attached and the no-fill state
		/// unchanged.
		/// </summary>
		private static void LoadFill(Aspose.Cells.Drawing.Shape shape, ShapeElement element)
		{
			Aspose.Cells.Drawing.FillFormat fillFormat = shape.Fill;
			FillSettings fillSettings = element.Fill.FillFormat;
			element.Fill.AttachFillSettings(fillSettings);
			switch (fillFormat.Type)
			{
			case Aspose.Cells.Drawing.FillType.None:
				element.Fill.SetNoFill(true);
				break;
			case Aspose.Cells.Drawing.FillType.Solid:
				element.Fill.SetNoFill(false);
				element.Fill.SetColor(ApplyTransparency(fillFormat.SolidFill.Transparency, fillFormat.SolidFill.Color));
				element.Fill.AttachFillSettings(null);
				break;
			case Aspose.Cells.Drawing.FillType.Gradient:
				element.Fill.SetNoFill(false);
				fillSettings.SetFillKind(FillKind.const_0);
				LoadGradient(shape, fillSettings.GetGradientFill());
				break;
			case Aspose.Cells.Drawing.FillType.Texture:
				Aspose.Cells.Drawing.TextureFill textureFill = fillFormat.TextureFill;
				// Texture without image data means no fill.
				if (textureFill.ImageData == null)
				{
					element.Fill.SetNoFill(true);
					break;
				}
				// Any exception while loading the texture settings or decoding the image turns the
				// fill off instead of failing the whole shape.
				try
				{
					element.Fill.SetNoFill(false);
					fillSettings.SetFillKind(FillKind.const_1);
					LoadTexture(shape.Fill, fillSettings.TextureFill);
					if (textureFill.ImageData != null)
					{
						byte[] imageData = textureFill.ImageData;
						System.IO.MemoryStream imageStream = new System.IO.MemoryStream(imageData);
						System.Drawing.Image image = System.Drawing.Image.FromStream(imageStream);
						fillSettings.TextureFill.SetImage(image);
					}
				}
				catch
				{
					element.Fill.SetNoFill(true);
				}
				break;
			case Aspose.Cells.Drawing.FillType.Pattern:
				element.Fill.SetNoFill(false);
				fillSettings.SetFillKind(FillKind.const_2);
				// Both hatch colours pass through EnsureOpaque, so a colour with alpha 0 is drawn
				// fully opaque.
				fillSettings.SetHatch(EnsureOpaque(fillFormat.ForeColor), EnsureOpaque(fillFormat.BackColor), ConvertFillPattern(fillFormat.Pattern));
				break;
			case Aspose.Cells.Drawing.FillType.Automatic:
				element.Fill.SetNoFill(false);
				LineStyleSet style = shape.Style;
				// Automatic fill with no style means no fill.
				if (style == null)
				{
					element.Fill.SetNoFill(true);
					element.Fill.AttachFillSettings(null);
					break;
				}
				if (style.Secondary != null)
				{
					// A colour is taken from the style only when its name parses to a nonzero
					// integer. Otherwise the fill keeps its existing colour.
					if (Convert.ToInt32(style.Secondary.Name) != 0)
					{
						System.Drawing.Color styleColor = style.Secondary.Color.ToDrawingColor(shape.GetWorksheets().Workbook);
						element.Fill.SetColor(ApplyTransparency(0.0, styleColor));
					}
				}
				element.Fill.AttachFillSettings(null);
				break;
			}
		}

		/// <summary>
		/// Unlisted fill types map to the same value as Rectangular.
		/// </summary>
		internal static GradientShape ConvertGradientFillType(Aspose.Cells.Drawing.GradientFillType gradientFillType)
		{
			switch (gradientFillType)
			{
			case Aspose.Cells.Drawing.GradientFillType.Linear:
				return GradientShape.const_0;
			case Aspose.Cells.Drawing.GradientFillType.Rectangular:
				return GradientShape.const_1;
			case Aspose.Cells.Drawing.GradientFillType.Radial:
				return GradientShape.const_2;
			case Aspose.Cells.Drawing.GradientFillType.Path:
				return GradientShape.const_3;
			default:
				return GradientShape.const_1;
			}
		}

		/// <summary>
		/// Unlisted directions map to the same value as FromDefault.
		/// </summary>
		internal static GradientDirection ConvertGradientDirection(Aspose.Cells.Drawing.GradientDirectionType gradientDirectionType)
		{
			switch (gradientDirectionType)
			{
			case Aspose.Cells.Drawing.GradientDirectionType.FromDefault:
				return GradientDirection.const_5;
			case Aspose.Cells.Drawing.GradientDirectionType.FromUpperLeftCorner:
				return GradientDirection.const_0;
			case Aspose.Cells.Drawing.GradientDirectionType.FromUpperRightCorner:
				return GradientDirection.const_1;
			case Aspose.Cells.Drawing.GradientDirectionType.FromLowerLeftCorner:
				return GradientDirection.const_2;
			case Aspose.Cells.Drawing.GradientDirectionType.FromLowerRightCorner:
				return GradientDirection.const_3;
			case Aspose.Cells.Drawing.GradientDirectionType.FromCenter:
				return GradientDirection.const_4;
			default:
				return GradientDirection.const_5;
			}
		}

		/// <summary>
		/// Copies angle, shape and direction, then appends one colour stop for each gradient stop
		/// in collection order. Nothing is set when the shape has no gradient fill.
		/// </summary>
		private static void LoadGradient(Aspose.Cells.Drawing.Shape shape, GradientSettings gradientSettings)
		{
			if (shape.Fill.GradientFill == null)
			{
				return;
			}
			Aspose.Cells.Workbook workbook = shape.GetWorksheets().Workbook;
			Aspose.Cells.Drawing.GradientFill gradientFill = shape.Fill.GradientFill;
			gradientSettings.SetFixedAngle(gradientFill.bool_0);
			gradientSettings.Angle = gradientFill.Angle;
			gradientSettings.SetGradientShape(ConvertGradientFillType(gradientFill.FillType));
			gradientSettings.SetDirection(ConvertGradientDirection(gradientFill.DirectionType));
			for (int i = 0; i < gradientFill.GradientStops.Count; i++)
			{
				Aspose.Cells.Drawing.GradientStop gradientStop = gradientFill.GradientStops[i];
				int rgb = gradientStop.internalColor.GetBgrValue(workbook);
				int red = rgb & 255;
				int green = (rgb & 65280) >> 8;
				int blue = (rgb & 16711680) >> 16;
				System.Drawing.Color.FromArgb(gradientStop.GetAlpha() * 255 / 100, red, green, blue);
				// The stop colour used is the one from CellsColor, with alpha scaled from a
				// percentage. For example, 50 gives 50 × 255 / 100 = 127 in integer arithmetic.
				red = (int)gradientStop.CellsColor.Color.R;
				green = (int)gradientStop.CellsColor.Color.G;
				blue = (int)gradientStop.CellsColor.Color.B;
				System.Drawing.Color color = System.Drawing.Color.FromArgb(gradientStop.GetAlpha() * 255 / 100, red, green, blue);
				// The stop position is passed on as a float without any scaling.
				gradientSettings.GradientStops.Add(color, (float)gradientStop.Position);
			}
		}

		/// <summary>
		/// Tiled and untiled textures fill different settings: tile offsets, scales, alignment and
		/// mirror in the first case, stretch edges and stack scale in the second. Nothing is set
		/// when the texture fill is null.
		/// </summary>
		private static void LoadTexture(Aspose.Cells.Drawing.FillFormat fillFormat, TextureSettings textureSettings)
		{
			Aspose.Cells.Drawing.TextureFill textureFill = fillFormat.TextureFill;
			if (textureFill == null)
			{
				return;
			}
			textureSettings.SetTile(textureFill.GetTiling());
			if (textureFill.GetTiling())
			{
				textureSettings.OffsetX = textureFill.TilePicOption.OffsetX;
				textureSettings.OffsetY = textureFill.TilePicOption.OffsetY;
				textureSettings.ScaleX = textureFill.TilePicOption.ScaleX;
				textureSettings.ScaleY = textureFill.TilePicOption.ScaleY;
				textureSettings.SetAlignment(ConvertRectangleAlignment(textureFill.TilePicOption.AlignmentType));
				textureSettings.MirrorType = ConvertMirrorType(textureFill.TilePicOption.MirrorType);
				return;
			}
			textureSettings.SetPictureFill(ConvertFillPictureType(textureFill.PicFormatOption.Type));
			textureSettings.SetStretchLeft(textureFill.PicFormatOption.Left);
			textureSettings.SetStretchRight(textureFill.PicFormatOption.Right);
			textureSettings.SetStretchTop(textureFill.PicFormatOption.Top);
			textureSettings.SetStretchBottom(textureFill.PicFormatOption.Bottom);
			textureSettings.SetStackScale(textureFill.PicFormatOption.Scale);
		}

		/// <summary>
		/// An invisible line sets only visibility, so dash, style, weight and colour keep their
		/// defaults.
		/// </summary>
		private static void LoadLine(Aspose.Cells.Drawing.Shape shape, ShapeElement element)
		{
			element.Line.SetVisible(shape.LineFormat.IsVisible);
			if (shape.LineFormat.IsVisible)
			{
				Aspose.Cells.Drawing.MsoLineFormat lineFormat = shape.LineFormat;
				element.Line.DashStyle = ConvertDashStyle(lineFormat.DashStyle);
				element.Line.Style = ConvertLineStyle(lineFormat.Style);
				// Points are converted to pixels, rounded to the nearest whole pixel, and then
				// clamped to at least 1. For example, 2.25 pt at 96 DPI gives 3, while 0.25 pt
				// gives 0.33 + 0.5, truncated to 0, which is raised to 1.
				element.Line.Weight = (int)((double)lineFormat.Weight * (double)shape.GetWorksheets().GetVerticalDpi() / 72.0 + 0.5);
				if (element.Line.Weight < 1f)
				{
					element.Line.Weight = 1f;
				}
				element.Line.ForeColor = ApplyTransparency(lineFormat.Transparency, lineFormat.ForeColor);
			}
		}

		/// <summary>
		/// Start and end arrowheads each take style, length and width from the line format.
		/// Unlisted values fall back in the converters below.
		/// </summary>
		private static void LoadArrowheads(Aspose.Cells.Drawing.Shape shape, ShapeElement element)
		{
			element.Line.SetBeginArrowheadStyle(ConvertArrowheadStyle(shape.LineFormat.BeginArrowheadStyle));
			element.Line.SetBeginArrowheadLength(ConvertArrowheadLength(shape.LineFormat.BeginArrowheadLength));
			element.Line.SetBeginArrowheadWidth(ConvertArrowheadWidth(shape.LineFormat.BeginArrowheadWidth));
			element.Line.SetEndArrowheadStyle(ConvertArrowheadStyle(shape.LineFormat.EndArrowheadStyle));
			element.Line.SetEndArrowheadLength(ConvertArrowheadLength(shape.LineFormat.EndArrowheadLength));
			element.Line.SetEndArrowheadWidth(ConvertArrowheadWidth(shape.LineFormat.EndArrowheadWidth));
		}

		/// <summary>
		/// Empty or null text leaves every text property at its default. Plain text takes the cell
		/// font only when one is set. Rich text with a single run that has no visible phonetic text
		/// takes that run's font and returns without building text runs. Otherwise one run is built
		/// per font setting, with phonetic text as its own run before the body, and the element
		/// font is set only when every run looks alike.
		/// </summary>
		private static void LoadText(RichTextCell textCell, ShapeElement element)
		{
			if (textCell.Text != null && !(textCell.Text == ""))
			{
				element.Text = textCell.Text;
				if (textCell.GetFontIfSet() != null)
				{
					element.Font = ConvertToGdiFont(textCell.Font);
					element.FontColor = System.Drawing.Color.FromArgb(255, textCell.Font.Color);
				}
				// Rotation, alignment, orientation, direction and lock state are set for plain and
				// rich text alike, before the rich-text branch.
				element.TextRotation = textCell.rotationAngle;
				element.TextHorizontalAlignment = ConvertTextAlignment(textCell.TextHorizontalAlignment);
				element.TextVerticalAlignment = ConvertTextAlignment(textCell.TextVerticalAlignment);
				element.SetTextOrientation(ConvertTextOrientation(textCell.TextOrientationType));
				element.TextDirection = ConvertTextDirection(textCell.textDirection);
				element.SetJustifyLastLine(textCell.IsJustifyLastLine());
				element.SetTextLocked(textCell.IsLocked());
				if (textCell.IsRichText)
				{
					ArrayList characters = textCell.GetCharacters();
					Aspose.Cells.FontSetting firstSetting = null;
					if (characters.Count > 0)
					{
						firstSetting = (Aspose.Cells.FontSetting)characters[0];
					}
					Aspose.Cells.Font font;
					if (characters.Count == 1)
					{
						if (firstSetting.PeekExtendedSettings() == null || !firstSetting.GetExtendedSettings().IsVisible)
						{
							Aspose.Cells.FontSetting onlySetting = (Aspose.Cells.FontSetting)characters[0];
							string text = textCell.Text.Substring(onlySetting.StartIndex, onlySetting.Length);
							// A run without its own cached font uses the cell's font.
							font = ((onlySetting.GetCachedFont() == null) ? textCell.Font : onlySetting.Font);
							element.Font = ConvertToGdiFont(font);
							element.FontColor = System.Drawing.Color.FromArgb(255, font.Color);
							return;
						}
					}
					bool uniformFormat = true;
					System.Drawing.Color firstColor = System.Drawing.Color.Empty;
					System.Drawing.Font firstFont = null;
					for (int i = 0; i < characters.Count; i++)
					{
						Aspose.Cells.FontSetting fontSetting = (Aspose.Cells.FontSetting)characters[i];
						string text = textCell.Text.Substring(fontSetting.StartIndex, fontSetting.Length);
						font = ((fontSetting.GetCachedFont() == null) ? textCell.Font : fontSetting.Font);
						System.Drawing.Font gdiFont = ConvertToGdiFont(font);
						// This is overwritten on each pass. When the runs differ, the element ends
						// up with the last run's colour.
						element.FontColor = System.Drawing.Color.FromArgb(255, font.Color);
						if (i == 0)
						{
							firstFont = gdiFont;
							firstColor = System.Drawing.Color.FromArgb(255, font.Color);
						}
						else if ((uniformFormat && (!FontsEqual(firstFont, gdiFont) || firstColor.R != fontSetting.Font.Color.R || firstColor.G != fontSetting.Font.Color.G || firstColor.B != fontSetting.Font.Color.B)) || HasSpecialFormatting(fontSetting.Font))
						{
							uniformFormat = false;
						}
						// Phonetic text gets its own run only when extended settings exist and are
						// visible and the body text is not a lone newline.
						if (fontSetting.PeekExtendedSettings() != null && fontSetting.GetExtendedSettings().IsVisible && text != "\n")
						{
							string phoneticText = fontSetting.GetExtendedSettings().Text;
							bool notFirst = i > 0;
							if (notFirst)
							{
								// Every run after the first puts its phonetic text on a new line.
								phoneticText = "\n" + phoneticText;
							}
							if (phoneticText != null && phoneticText != "")
							{
								System.Drawing.Font phoneticFont = gdiFont;
								if (fontSetting.GetExtendedSettings().GetTextValue() != null)
								{
									// When the extended settings name a font, the phonetic run
									// uses that name with the body font's size.
									phoneticFont = new System.Drawing.Font(fontSetting.GetExtendedSettings().GetTextValue(), gdiFont.Size);
								}
								System.Drawing.Color phoneticColor = System.Drawing.Color.FromArgb(255, font.Color);
								// The phonetic colour follows the run's font colour unless the
								// extended settings hold a non-automatic colour.
								if (!fontSetting.GetExtendedSettings().EnsureColor().IsAutomatic())
								{
									phoneticColor = System.Drawing.Color.FromArgb(255, fontSetting.GetExtendedSettings().EnsureColor().ToDrawingColor(element.GetWorkbook()));
								}
								TextRun phoneticRun = new TextRun(phoneticText, phoneticFont, phoneticColor, TextRunKind.const_2);
								element.GetTextRuns().Add(phoneticRun);
								if (text != null && text != "")
								{
									// A space separates the phonetic text from the body text that
									// follows it.
									text = " " + text;
								}
							}
						}
						TextRun textRun = new TextRun(text, gdiFont, System.Drawing.Color.FromArgb(255, font.Color), TextRunKind.const_2);
						element.GetTextRuns().Add(textRun);
					}
					// When all runs match and there is more than one, the element's single font
					// and colour stand for the whole text. The runs built above remain in the
					// element's list.
					if (uniformFormat && characters.Count > 1)
					{
						element.Font = firstFont;
						element.FontColor = firstColor;
						return;
					}
				}
			}
		}

		/// <summary>
		/// Compares name, size, bold, italic, strikeout and underline. Colour is checked separately
		/// by the caller.
		/// </summary>
		private static bool FontsEqual(System.Drawing.Font first, System.Drawing.Font second)
		{
			return first.Name == second.Name && first.Size == second.Size && first.Bold == second.Bold && first.Italic == second.Italic && first.Strikeout == second.Strikeout && first.Underline == second.Underline;
		}

		/// <summary>
		/// Subscript or superscript counts only with a non-zero script offset. Any caps type other
		/// than None, and height normalisation, also count.
		/// </summary>
		private static bool HasSpecialFormatting(Aspose.Cells.Font font)
		{
			return ((font.IsSubscript || font.IsSuperscript) && font.ScriptOffset != 0.0) || font.CapsType != TextCapsType.None || font.IsNormalizeHeights;
		}

		/// <summary>
		/// Stores the commented cell's column and row and the shape's upper-left anchor cell.
		/// </summary>
		private static void LoadCommentPosition(Aspose.Cells.Drawing.CommentShape commentShape, ShapeElement element)
		{
			element.SetCommentColumn(commentShape.Comment.Column);
			element.SetCommentRow(commentShape.Comment.Row);
			element.SetUpperLeftColumn(commentShape.UpperLeftColumn);
			element.SetUpperLeftRow(commentShape.UpperLeftRow);
		}

		/// <summary>
		/// For each auto shape type the codes are the same: 1 for no flip, 3 for both flips, 2 for
		/// vertical only, and 4 for horizontal only.
		/// </summary>
		private static void LoadFlipMode(Aspose.Cells.Drawing.Shape shape, ShapeElement element)
		{
			Aspose.Cells.Drawing.AutoShapeType autoShapeType = shape.AutoShapeType;
			if (autoShapeType != Aspose.Cells.Drawing.AutoShapeType.Line && autoShapeType != Aspose.Cells.Drawing.AutoShapeType.StraightConnector)
			{
				if (!shape.GetRecord().GetFlags().IsFlippedVertically() && !shape.GetRecord().GetFlags().IsFlippedHorizontally())
				{
					element.FlipMode = 1;
					return;
				}
				if (shape.GetRecord().GetFlags().IsFlippedVertically() && shape.GetRecord().GetFlags().IsFlippedHorizontally())
				{
					element.FlipMode = 3;
					return;
				}
				if (shape.GetRecord().GetFlags().IsFlippedVertically() && !shape.GetRecord().GetFlags().IsFlippedHorizontally())
				{
					element.FlipMode = 2;
					return;
				}
				element.FlipMode = 4;
				return;
			}
			else
			{
				if (!shape.GetRecord().GetFlags().IsFlippedVertically() && !shape.GetRecord().GetFlags().IsFlippedHorizontally())
				{
					element.FlipMode = 1;
					return;
				}
				if (shape.GetRecord().GetFlags().IsFlippedVertically() && shape.GetRecord().GetFlags().IsFlippedHorizontally())
				{
					element.FlipMode = 3;
					return;
				}
				if (shape.GetRecord().GetFlags().IsFlippedVertically() && !shape.GetRecord().GetFlags().IsFlippedHorizontally())
				{
					element.FlipMode = 2;
					return;
				}
				element.FlipMode = 4;
				return;
			}
		}

		/// <summary>
		/// Bold, italic, strikeout and any underline type become GDI style flags. If the Font
		/// constructor throws, the resolver supplies a fallback style and the font is built again
		/// with the same name and size. That second construction is not guarded.
		/// </summary>
		internal static System.Drawing.Font ConvertToGdiFont(Aspose.Cells.Font font)
		{
			System.Drawing.FontStyle fontStyle = System.Drawing.FontStyle.Regular;
			if (font.IsBold)
			{
				fontStyle |= System.Drawing.FontStyle.Bold;
			}
			if (font.IsItalic)
			{
				fontStyle |= System.Drawing.FontStyle.Italic;
			}
			if (font.IsStrikeout)
			{
				fontStyle |= System.Drawing.FontStyle.Strikeout;
			}
			if (font.Underline != FontUnderlineType.None)
			{
				fontStyle |= System.Drawing.FontStyle.Underline;
			}
			double size = font.DoubleSize;
			try
			{
				return new System.Drawing.Font(font.Name, (float)size, fontStyle);
			}
			catch
			{
			}
			FallbackFontInfo fontInfo = FontFallbackResolver.GetFallbackFont(font.Name, fontStyle, false);
			return new System.Drawing.Font(font.Name, (float)size, fontInfo.Style);
		}

		/// <summary>
		/// Only an alpha of exactly 0 is raised to 255, keeping the RGB. Any other alpha, such as
		/// 128, is kept.
		/// </summary>
		private static System.Drawing.Color EnsureOpaque(System.Drawing.Color color)
		{
			if ((int)color.A == 0)
			{
				return System.Drawing.Color.FromArgb(255, color);
			}
			return color;
		}

		/// <summary>
		/// Maps each drawing type to its element kind. The result decides which branch
		/// LoadShapeProperties takes and whether it returns early for None.
		/// </summary>
		internal static ShapeKind ConvertShapeType(Aspose.Cells.Drawing.MsoDrawingType drawingType)
		{
			switch (drawingType)
			{
			case Aspose.Cells.Drawing.MsoDrawingType.Group:
				return ShapeKind.Group;
			case Aspose.Cells.Drawing.MsoDrawingType.Line:
				return ShapeKind.Line;
			case Aspose.Cells.Drawing.MsoDrawingType.Rectangle:
				return ShapeKind.Rectangle;
			case Aspose.Cells.Drawing.MsoDrawingType.Oval:
				return ShapeKind.Oval;
			case Aspose.Cells.Drawing.MsoDrawingType.Chart:
				return ShapeKind.Chart;
			case Aspose.Cells.Drawing.MsoDrawingType.TextBox:
				return ShapeKind.TextBox;
			case Aspose.Cells.Drawing.MsoDrawingType.Button:
				return ShapeKind.Button;
			case Aspose.Cells.Drawing.MsoDrawingType.Picture:
				return ShapeKind.Picture;
			case Aspose.Cells.Drawing.MsoDrawingType.CheckBox:
				return ShapeKind.CheckBox;
			case Aspose.Cells.Drawing.MsoDrawingType.RadioButton:
				return ShapeKind.RadioButton;
			case Aspose.Cells.Drawing.MsoDrawingType.Label:
				return ShapeKind.Label;
			case Aspose.Cells.Drawing.MsoDrawingType.Spinner:
				return ShapeKind.Spinner;
			case Aspose.Cells.Drawing.MsoDrawingType.ScrollBar:
				return ShapeKind.ScrollBar;
			case Aspose.Cells.Drawing.MsoDrawingType.ListBox:
				return ShapeKind.ListBox;
			case Aspose.Cells.Drawing.MsoDrawingType.GroupBox:
				return ShapeKind.GroupBox;
			case Aspose.Cells.Drawing.MsoDrawingType.ComboBox:
				return ShapeKind.ComboBox;
			case Aspose.Cells.Drawing.MsoDrawingType.Comment:
				return ShapeKind.Comment;
			case Aspose.Cells.Drawing.MsoDrawingType.OleObject:
				return ShapeKind.OleObject;
			// Unlisted drawing types, including CellsDrawing below, map to CellsDrawing. Unknown is
			// distinct and maps to Unknown.
			default:
				return ShapeKind.CellsDrawing;
			case Aspose.Cells.Drawing.MsoDrawingType.Unknown:
				return ShapeKind.Unknown;
			case Aspose.Cells.Drawing.MsoDrawingType.CellsDrawing:
				return ShapeKind.CellsDrawing;
			}
		}

		/// <summary>
		/// Unlisted dash styles map to the same value as Solid.
		/// </summary>
		private static DashStyleKind ConvertDashStyle(Aspose.Cells.Drawing.MsoLineDashStyle dashStyle)
		{
			switch (dashStyle)
			{
			case Aspose.Cells.Drawing.MsoLineDashStyle.Dash:
				return DashStyleKind.const_0;
			case Aspose.Cells.Drawing.MsoLineDashStyle.DashDot:
				return DashStyleKind.const_1;
			case Aspose.Cells.Drawing.MsoLineDashStyle.DashDotDot:
				return DashStyleKind.const_4;
			case Aspose.Cells.Drawing.MsoLineDashStyle.DashLongDash:
				return DashStyleKind.const_2;
			case Aspose.Cells.Drawing.MsoLineDashStyle.DashLongDashDot:
				return DashStyleKind.const_3;
			case Aspose.Cells.Drawing.MsoLineDashStyle.RoundDot:
				return DashStyleKind.const_5;
			case Aspose.Cells.Drawing.MsoLineDashStyle.Solid:
				return DashStyleKind.const_6;
			case Aspose.Cells.Drawing.MsoLineDashStyle.SquareDot:
				return DashStyleKind.const_7;
			default:
				return DashStyleKind.const_6;
			}
		}

		/// <summary>
		/// Unlisted line styles map to the same value as Single.
		/// </summary>
		private static LineStyle ConvertLineStyle(Aspose.Cells.Drawing.MsoLineStyle lineStyle)
		{
			switch (lineStyle)
			{
			case Aspose.Cells.Drawing.MsoLineStyle.Single:
				return LineStyle.const_0;
			case Aspose.Cells.Drawing.MsoLineStyle.ThickBetweenThin:
				return LineStyle.const_1;
			case Aspose.Cells.Drawing.MsoLineStyle.ThinThick:
				return LineStyle.const_2;
			case Aspose.Cells.Drawing.MsoLineStyle.ThickThin:
				return LineStyle.const_3;
			case Aspose.Cells.Drawing.MsoLineStyle.ThinThin:
				return LineStyle.const_4;
			default:
				return LineStyle.const_0;
			}
		}

		/// <summary>
		/// Unlisted arrowhead styles map to the same value as None.
		/// </summary>
		private static ArrowheadStyle ConvertArrowheadStyle(Aspose.Cells.Drawing.MsoArrowheadStyle arrowheadStyle)
		{
			switch (arrowheadStyle)
			{
			case Aspose.Cells.Drawing.MsoArrowheadStyle.None:
				return ArrowheadStyle.const_0;
			case Aspose.Cells.Drawing.MsoArrowheadStyle.Arrow:
				return ArrowheadStyle.const_1;
			case Aspose.Cells.Drawing.MsoArrowheadStyle.ArrowStealth:
				return ArrowheadStyle.const_2;
			case Aspose.Cells.Drawing.MsoArrowheadStyle.ArrowDiamond:
				return ArrowheadStyle.const_3;
			case Aspose.Cells.Drawing.MsoArrowheadStyle.ArrowOval:
				return ArrowheadStyle.const_4;
			case Aspose.Cells.Drawing.MsoArrowheadStyle.ArrowOpen:
				return ArrowheadStyle.const_5;
			default:
				return ArrowheadStyle.const_0;
			}
		}

		/// <summary>
		/// Unlisted lengths map to the same value as Short.
		/// </summary>
		private static ArrowheadLength ConvertArrowheadLength(Aspose.Cells.Drawing.MsoArrowheadLength arrowheadLength)
		{
			switch (arrowheadLength)
			{
			case Aspose.Cells.Drawing.MsoArrowheadLength.Short:
				return ArrowheadLength.const_0;
			case Aspose.Cells.Drawing.MsoArrowheadLength.Medium:
				return ArrowheadLength.const_1;
			case Aspose.Cells.Drawing.MsoArrowheadLength.Long:
				return ArrowheadLength.const_2;
			default:
				return ArrowheadLength.const_0;
			}
		}

		/// <summary>
		/// Unlisted widths map to the same value as Narrow.
		/// </summary>
		private static ArrowheadLengthKind ConvertArrowheadWidth(Aspose.Cells.Drawing.MsoArrowheadWidth arrowheadWidth)
		{
			switch (arrowheadWidth)
			{
			case Aspose.Cells.Drawing.MsoArrowheadWidth.Narrow:
				return ArrowheadLengthKind.const_0;
			case Aspose.Cells.Drawing.MsoArrowheadWidth.Medium:
				return ArrowheadLengthKind.const_1;
			case Aspose.Cells.Drawing.MsoArrowheadWidth.Wide:
				return ArrowheadLengthKind.const_2;
			default:
				return ArrowheadLengthKind.const_0;
			}
		}

		/// <summary>
		/// Unlisted check values map to the same value as UnChecked.
		/// </summary>
		private static CheckState ConvertCheckValue(Aspose.Cells.Drawing.CheckValueType checkValue)
		{
			switch (checkValue)
			{
			case Aspose.Cells.Drawing.CheckValueType.UnChecked:
				return CheckState.const_0;
			case Aspose.Cells.Drawing.CheckValueType.Checked:
				return CheckState.const_1;
			case Aspose.Cells.Drawing.CheckValueType.Mixed:
				return CheckState.const_2;
			default:
				return CheckState.const_0;
			}
		}

		/// <summary>
		/// Each grey percentage and named pattern maps to a GDI hatch style. LargeGrid and any
		/// unlisted pattern both map to Cross.
		/// </summary>
		private static System.Drawing.Drawing2D.HatchStyle ConvertFillPattern(Aspose.Cells.Drawing.FillPattern fillPattern)
		{
			switch (fillPattern)
			{
			case Aspose.Cells.Drawing.FillPattern.Gray5:
				return System.Drawing.Drawing2D.HatchStyle.Percent05;
			case Aspose.Cells.Drawing.FillPattern.Gray10:
				return System.Drawing.Drawing2D.HatchStyle.Percent10;
			case Aspose.Cells.Drawing.FillPattern.Gray20:
				return System.Drawing.Drawing2D.HatchStyle.Percent20;
			case Aspose.Cells.Drawing.FillPattern.Gray30:
				return System.Drawing.Drawing2D.HatchStyle.Percent30;
			case Aspose.Cells.Drawing.FillPattern.Gray40:
				return System.Drawing.Drawing2D.HatchStyle.Percent40;
			case Aspose.Cells.Drawing.FillPattern.Gray50:
				return System.Drawing.Drawing2D.HatchStyle.Percent50;
			case Aspose.Cells.Drawing.FillPattern.Gray60:
				return System.Drawing.Drawing2D.HatchStyle.Percent60;
			case Aspose.Cells.Drawing.FillPattern.Gray70:
				return System.Drawing.Drawing2D.HatchStyle.Percent70;
			case Aspose.Cells.Drawing.FillPattern.Gray75:
				return System.Drawing.Drawing2D.HatchStyle.Percent75;
			case Aspose.Cells.Drawing.FillPattern.Gray80:
				return System.Drawing.Drawing2D.HatchStyle.Percent80;
			case Aspose.Cells.Drawing.FillPattern.Gray90:
				return System.Drawing.Drawing2D.HatchStyle.Percent90;
			case Aspose.Cells.Drawing.FillPattern.Gray25:
				return System.Drawing.Drawing2D.HatchStyle.Percent25;
			case Aspose.Cells.Drawing.FillPattern.LightDownwardDiagonal:
				return System.Drawing.Drawing2D.HatchStyle.LightDownwardDiagonal;
			case Aspose.Cells.Drawing.FillPattern.LightUpwardDiagonal:
				return System.Drawing.Drawing2D.HatchStyle.LightUpwardDiagonal;
			case Aspose.Cells.Drawing.FillPattern.DarkDownwardDiagonal:
				return System.Drawing.Drawing2D.HatchStyle.DarkDownwardDiagonal;
			case Aspose.Cells.Drawing.FillPattern.DarkUpwardDiagonal:
				return System.Drawing.Drawing2D.HatchStyle.DarkUpwardDiagonal;
			case Aspose.Cells.Drawing.FillPattern.WideDownwardDiagonal:
				return System.Drawing.Drawing2D.HatchStyle.WideDownwardDiagonal;
			case Aspose.Cells.Drawing.FillPattern.WideUpwardDiagonal:
				return System.Drawing.Drawing2D.HatchStyle.WideUpwardDiagonal;
			case Aspose.Cells.Drawing.FillPattern.LightVertical:
				return System.Drawing.Drawing2D.HatchStyle.LightVertical;
			case Aspose.Cells.Drawing.FillPattern.LightHorizontal:
				return System.Drawing.Drawing2D.HatchStyle.LightHorizontal;
			case Aspose.Cells.Drawing.FillPattern.NarrowVertical:
				return System.Drawing.Drawing2D.HatchStyle.NarrowVertical;
			case Aspose.Cells.Drawing.FillPattern.NarrowHorizontal:
				return System.Drawing.Drawing2D.HatchStyle.NarrowHorizontal;
			case Aspose.Cells.Drawing.FillPattern.DarkVertical:
				return System.Drawing.Drawing2D.HatchStyle.DarkVertical;
			case Aspose.Cells.Drawing.FillPattern.DarkHorizontal:
				return System.Drawing.Drawing2D.HatchStyle.DarkHorizontal;
			case Aspose.Cells.Drawing.FillPattern.DashedDownwardDiagonal:
				return System.Drawing.Drawing2D.HatchStyle.DashedDownwardDiagonal;
			case Aspose.Cells.Drawing.FillPattern.DashedUpwardDiagonal:
				return System.Drawing.Drawing2D.HatchStyle.DashedUpwardDiagonal;
			case Aspose.Cells.Drawing.FillPattern.DashedVertical:
				return System.Drawing.Drawing2D.HatchStyle.DashedVertical;
			case Aspose.Cells.Drawing.FillPattern.DashedHorizontal:
				return System.Drawing.Drawing2D.HatchStyle.DashedHorizontal;
			case Aspose.Cells.Drawing.FillPattern.SmallConfetti:
				return System.Drawing.Drawing2D.HatchStyle.SmallConfetti;
			case Aspose.Cells.Drawing.FillPattern.LargeConfetti:
				return System.Drawing.Drawing2D.HatchStyle.LargeConfetti;
			case Aspose.Cells.Drawing.FillPattern.ZigZag:
				return System.Drawing.Drawing2D.HatchStyle.ZigZag;
			case Aspose.Cells.Drawing.FillPattern.Wave:
				return System.Drawing.Drawing2D.HatchStyle.Wave;
			case Aspose.Cells.Drawing.FillPattern.DiagonalBrick:
				return System.Drawing.Drawing2D.HatchStyle.DiagonalBrick;
			case Aspose.Cells.Drawing.FillPattern.HorizontalBrick:
				return System.Drawing.Drawing2D.HatchStyle.HorizontalBrick;
			case Aspose.Cells.Drawing.FillPattern.Weave:
				return System.Drawing.Drawing2D.HatchStyle.Weave;
			case Aspose.Cells.Drawing.FillPattern.Plaid:
				return System.Drawing.Drawing2D.HatchStyle.Plaid;
			case Aspose.Cells.Drawing.FillPattern.Divot:
				return System.Drawing.Drawing2D.HatchStyle.Divot;
			case Aspose.Cells.Drawing.FillPattern.DottedGrid:
				return System.Drawing.Drawing2D.HatchStyle.DottedGrid;
			case Aspose.Cells.Drawing.FillPattern.DottedDiamond:
				return System.Drawing.Drawing2D.HatchStyle.DottedDiamond;
			case Aspose.Cells.Drawing.FillPattern.Shingle:
				return System.Drawing.Drawing2D.HatchStyle.Shingle;
			case Aspose.Cells.Drawing.FillPattern.Trellis:
				return System.Drawing.Drawing2D.HatchStyle.Trellis;
			case Aspose.Cells.Drawing.FillPattern.Sphere:
				return System.Drawing.Drawing2D.HatchStyle.Sphere;
			case Aspose.Cells.Drawing.FillPattern.SmallGrid:
				return System.Drawing.Drawing2D.HatchStyle.SmallGrid;
			case Aspose.Cells.Drawing.FillPattern.LargeGrid:
				return System.Drawing.Drawing2D.HatchStyle.Cross;
			case Aspose.Cells.Drawing.FillPattern.SmallCheckerBoard:
				return System.Drawing.Drawing2D.HatchStyle.SmallCheckerBoard;
			case Aspose.Cells.Drawing.FillPattern.LargeCheckerBoard:
				return System.Drawing.Drawing2D.HatchStyle.LargeCheckerBoard;
			case Aspose.Cells.Drawing.FillPattern.OutlinedDiamond:
				return System.Drawing.Drawing2D.HatchStyle.OutlinedDiamond;
			case Aspose.Cells.Drawing.FillPattern.SolidDiamond:
				return System.Drawing.Drawing2D.HatchStyle.SolidDiamond;
			default:
				return System.Drawing.Drawing2D.HatchStyle.Cross;
			}
		}

		/// <summary>
		/// Bottom, BottomLeft and BottomRight all map to one value, and any type not listed maps to
		/// const_7.
		/// </summary>
		private static RectAlignment ConvertRectangleAlignment(Aspose.Cells.Drawing.RectangleAlignmentType alignmentType)
		{
			switch (alignmentType)
			{
			case Aspose.Cells.Drawing.RectangleAlignmentType.Top:
				return RectAlignment.const_6;
			case Aspose.Cells.Drawing.RectangleAlignmentType.TopRight:
				return RectAlignment.const_8;
			case Aspose.Cells.Drawing.RectangleAlignmentType.Left:
				return RectAlignment.const_4;
			case Aspose.Cells.Drawing.RectangleAlignmentType.Center:
				return RectAlignment.const_2;
			case Aspose.Cells.Drawing.RectangleAlignmentType.Right:
				return RectAlignment.const_5;
			case Aspose.Cells.Drawing.RectangleAlignmentType.BottomLeft:
				return RectAlignment.const_0;
			case Aspose.Cells.Drawing.RectangleAlignmentType.Bottom:
				return RectAlignment.const_0;
			case Aspose.Cells.Drawing.RectangleAlignmentType.BottomRight:
				return RectAlignment.const_0;
			default:
				return RectAlignment.const_7;
			}
		}

		/// <summary>
		/// Unlisted mirror types map to the same value as None.
		/// </summary>
		private static MirrorKind ConvertMirrorType(Aspose.Cells.Drawing.MirrorType mirrorType)
		{
			switch (mirrorType)
			{
			case Aspose.Cells.Drawing.MirrorType.None:
				return MirrorKind.const_0;
			case Aspose.Cells.Drawing.MirrorType.Horizonal:
				return MirrorKind.const_1;
			case Aspose.Cells.Drawing.MirrorType.Vertical:
				return MirrorKind.const_2;
			case Aspose.Cells.Drawing.MirrorType.Both:
				return MirrorKind.const_3;
			default:
				return MirrorKind.const_0;
			}
		}

		/// <summary>
		/// Unlisted picture fill types map to the same value as Stretch.
		/// </summary>
		private static PictureFillKind ConvertFillPictureType(Aspose.Cells.Drawing.FillPictureType fillPictureType)
		{
			switch (fillPictureType)
			{
			case Aspose.Cells.Drawing.FillPictureType.Stretch:
				return PictureFillKind.const_0;
			case Aspose.Cells.Drawing.FillPictureType.Stack:
				return PictureFillKind.const_1;
			case Aspose.Cells.Drawing.FillPictureType.StackAndScale:
				return PictureFillKind.const_2;
			default:
				return PictureFillKind.const_0;
			}
		}

		/// <summary>
		/// Unlisted alignment types map to the same value as Center.
		/// </summary>
		internal static TextAlignment ConvertTextAlignment(Aspose.Cells.TextAlignmentType textAlignmentType)
		{
			switch (textAlignmentType)
			{
			case Aspose.Cells.TextAlignmentType.Bottom:
				return TextAlignment.const_0;
			case Aspose.Cells.TextAlignmentType.Center:
				return TextAlignment.const_1;
			case Aspose.Cells.TextAlignmentType.CenterAcross:
				return TextAlignment.const_2;
			case Aspose.Cells.TextAlignmentType.Distributed:
				return TextAlignment.const_3;
			case Aspose.Cells.TextAlignmentType.Fill:
				return TextAlignment.const_4;
			case Aspose.Cells.TextAlignmentType.General:
				return TextAlignment.const_5;
			case Aspose.Cells.TextAlignmentType.Justify:
				return TextAlignment.const_6;
			case Aspose.Cells.TextAlignmentType.Left:
				return TextAlignment.const_7;
			case Aspose.Cells.TextAlignmentType.Right:
				return TextAlignment.const_8;
			case Aspose.Cells.TextAlignmentType.Top:
				return TextAlignment.const_9;
			default:
				return TextAlignment.const_1;
			}
		}

		/// <summary>
		/// Unlisted orientation types map to the same value as NoRotation.
		/// </summary>
		internal static TextOrientation ConvertTextOrientation(Aspose.Cells.TextOrientationType textOrientationType)
		{
			switch (textOrientationType)
			{
			case Aspose.Cells.TextOrientationType.ClockWise:
				return TextOrientation.Upward;
			case Aspose.Cells.TextOrientationType.CounterClockWise:
				return TextOrientation.Downward;
			case Aspose.Cells.TextOrientationType.NoRotation:
				return TextOrientation.const_2;
			case Aspose.Cells.TextOrientationType.TopToBottom:
				return TextOrientation.Horizontal;
			default:
				return TextOrientation.const_2;
			}
		}

		/// <summary>
		/// Unlisted direction types map to the same value as Context.
		/// </summary>
		internal static TextDirection ConvertTextDirection(Aspose.Cells.TextDirectionType textDirectionType)
		{
			switch (textDirectionType)
			{
			case Aspose.Cells.TextDirectionType.Context:
				return TextDirection.const_0;
			case Aspose.Cells.TextDirectionType.LeftToRight:
				return TextDirection.const_1;
			case Aspose.Cells.TextDirectionType.RightToLeft:
				return TextDirection.const_2;
			default:
				return TextDirection.const_0;
			}
		}

		private static void LoadRotation(Aspose.Cells.Drawing.Shape shape, ShapeElement element)
		{
			// This rounds half away from zero, because the int cast alone truncates toward zero.
			// For example, 12.5 becomes 13 and -12.5 becomes -13, kept as 347: the painters turn
			// only angles above 0.
			if ((double)shape.RotationAngle >= 0.0)
			{
				// Positive angles are rounded but not reduced modulo 360, so 370.2 is stored as
				// 370.
				element.Rotation = (int)((double)shape.RotationAngle + 0.5);
				return;
			}
			// For example, -400.2 gives -400.7, which truncates to -400. Then -400 % 360 is -40,
			// and adding 360 and taking % 360 gives 320.
			element.Rotation = ((int)((double)shape.RotationAngle - 0.5) % 360 + 360) % 360;
		}

		/// <summary>
		/// Copies the text effect's text, font settings, rotated-character flag, alignment and
		/// preset into a new info object, which replaces the element's text effect.
		/// </summary>
		private static void LoadTextEffect(Aspose.Cells.Drawing.Shape shape, ShapeElement element)
		{
			Aspose.Cells.Drawing.TextEffectFormat textEffectFormat = shape.TextEffect;
			TextEffectInfo textEffect = new TextEffectInfo();
			textEffect.Text = textEffectFormat.Text;
			textEffect.FontName = textEffectFormat.FontName;
			textEffect.FontSize = textEffectFormat.FontSize;
			textEffect.FontItalic = textEffectFormat.FontItalic;
			textEffect.FontBold = textEffectFormat.FontBold;
			textEffect.RotatedChars = textEffectFormat.RotatedChars;
			textEffect.SetAlignment(ConvertTextEffectAlignment(textEffectFormat.GetAlignment()));
			textEffect.PresetShape = ConvertTextEffectPreset(textEffectFormat.PresetShape);
			element.SetTextEffect(textEffect);
		}

		/// <summary>
		/// Unlisted kinds map to const_1.
		/// </summary>
		private static TextEffectAlignment ConvertTextEffectAlignment(TextEffectKind textEffectKind)
		{
			switch (textEffectKind)
			{
			case TextEffectKind.const_0:
				return TextEffectAlignment.const_0;
			case TextEffectKind.const_1:
				return TextEffectAlignment.const_1;
			case TextEffectKind.const_2:
				return TextEffectAlignment.const_2;
			case TextEffectKind.const_3:
				return TextEffectAlignment.const_3;
			case TextEffectKind.const_4:
				return TextEffectAlignment.const_4;
			case TextEffectKind.const_5:
				return TextEffectAlignment.const_5;
			case TextEffectKind.const_6:
				return TextEffectAlignment.const_6;
			default:
				return TextEffectAlignment.const_1;
			}
		}

		private static TextEffectPreset ConvertTextEffectPreset(Aspose.Cells.Drawing.MsoPresetTextEffectShape presetShape)
		{
			switch (presetShape)
			{
			case Aspose.Cells.Drawing.MsoPresetTextEffectShape.Mixed:
				return TextEffectPreset.Mixed;
			case Aspose.Cells.Drawing.MsoPresetTextEffectShape.PlainText:
				return TextEffectPreset.PlainText;
			case Aspose.Cells.Drawing.MsoPresetTextEffectShape.Stop:
				return TextEffectPreset.Stop;
			case Aspose.Cells.Drawing.MsoPresetTextEffectShape.TriangleUp:
				return TextEffectPreset.TriangleUp;
			case Aspose.Cells.Drawing.MsoPresetTextEffectShape.TriangleDown:
				return TextEffectPreset.TriangleDown;
			case Aspose.Cells.Drawing.MsoPresetTextEffectShape.ChevronUp:
				return TextEffectPreset.ChevronUp;
			case Aspose.Cells.Drawing.MsoPresetTextEffectShape.ChevronDown:
				return TextEffectPreset.ChevronDown;
			case Aspose.Cells.Drawing.MsoPresetTextEffectShape.RingInside:
				return TextEffectPreset.RingInside;
			case Aspose.Cells.Drawing.MsoPresetTextEffectShape.RingOutside:
				return TextEffectPreset.RingOutside;
			case Aspose.Cells.Drawing.MsoPresetTextEffectShape.ArchUpCurve:
				return TextEffectPreset.ArchUpCurve;
			case Aspose.Cells.Drawing.MsoPresetTextEffectShape.ArchDownCurve:
				return TextEffectPreset.ArchDownCurve;
			case Aspose.Cells.Drawing.MsoPresetTextEffectShape.CircleCurve:
				return TextEffectPreset.CircleCurve;
			case Aspose.Cells.Drawing.MsoPresetTextEffectShape.ButtonCurve:
				return TextEffectPreset.ButtonCurve;
			case Aspose.Cells.Drawing.MsoPresetTextEffectShape.ArchUpPour:
				return TextEffectPreset.ArchUpPour;
			case Aspose.Cells.Drawing.MsoPresetTextEffectShape.ArchDownPour:
				return TextEffectPreset.ArchDownPour;
			case Aspose.Cells.Drawing.MsoPresetTextEffectShape.CirclePour:
				return TextEffectPreset.CirclePour;
			case Aspose.Cells.Drawing.MsoPresetTextEffectShape.ButtonPour:
				return TextEffectPreset.ButtonPour;
			case Aspose.Cells.Drawing.MsoPresetTextEffectShape.CurveUp:
				return TextEffectPreset.CurveUp;
			case Aspose.Cells.Drawing.MsoPresetTextEffectShape.CurveDown:
				return TextEffectPreset.CurveDown;
			case Aspose.Cells.Drawing.MsoPresetTextEffectShape.CascadeUp:
				return TextEffectPreset.CascadeUp;
			case Aspose.Cells.Drawing.MsoPresetTextEffectShape.CascadeDown:
				return TextEffectPreset.CascadeDown;
			case Aspose.Cells.Drawing.MsoPresetTextEffectShape.Wave1:
				return TextEffectPreset.Wave1;
			case Aspose.Cells.Drawing.MsoPresetTextEffectShape.Wave2:
				return TextEffectPreset.Wave2;
			case Aspose.Cells.Drawing.MsoPresetTextEffectShape.DoubleWave1:
				return TextEffectPreset.DoubleWave1;
			case Aspose.Cells.Drawing.MsoPresetTextEffectShape.DoubleWave2:
				return TextEffectPreset.DoubleWave2;
			case Aspose.Cells.Drawing.MsoPresetTextEffectShape.Inflate:
				return TextEffectPreset.Inflate;
			case Aspose.Cells.Drawing.MsoPresetTextEffectShape.Deflate:
				return TextEffectPreset.Deflate;
			case Aspose.Cells.Drawing.MsoPresetTextEffectShape.InflateBottom:
				return TextEffectPreset.InflateBottom;
			case Aspose.Cells.Drawing.MsoPresetTextEffectShape.DeflateBottom:
				return TextEffectPreset.DeflateBottom;
			case Aspose.Cells.Drawing.MsoPresetTextEffectShape.InflateTop:
				return TextEffectPreset.InflateTop;
			case Aspose.Cells.Drawing.MsoPresetTextEffectShape.DeflateTop:
				return TextEffectPreset.DeflateTop;
			case Aspose.Cells.Drawing.MsoPresetTextEffectShape.DeflateInflate:
				return TextEffectPreset.DeflateInflate;
			case Aspose.Cells.Drawing.MsoPresetTextEffectShape.DeflateInflateDeflate:
				return TextEffectPreset.DeflateInflateDeflate;
			case Aspose.Cells.Drawing.MsoPresetTextEffectShape.FadeRight:
				return TextEffectPreset.FadeRight;
			case Aspose.Cells.Drawing.MsoPresetTextEffectShape.FadeLeft:
				return TextEffectPreset.FadeLeft;
			case Aspose.Cells.Drawing.MsoPresetTextEffectShape.FadeUp:
				return TextEffectPreset.FadeUp;
			case Aspose.Cells.Drawing.MsoPresetTextEffectShape.FadeDown:
				return TextEffectPreset.FadeDown;
			case Aspose.Cells.Drawing.MsoPresetTextEffectShape.SlantUp:
				return TextEffectPreset.SlantUp;
			case Aspose.Cells.Drawing.MsoPresetTextEffectShape.SlantDown:
				return TextEffectPreset.SlantDown;
			case Aspose.Cells.Drawing.MsoPresetTextEffectShape.CanUp:
				return TextEffectPreset.CanUp;
			case Aspose.Cells.Drawing.MsoPresetTextEffectShape.CanDown:
				return TextEffectPreset.CanDown;
			default:
				// Unlisted preset shapes map to ArchDownCurve.
				return TextEffectPreset.ArchDownCurve;
			}
		}

		/// <summary>
		/// Copies every value from the shape's line format data into a new LineInfo. Each getter
		/// result goes straight to the matching setter, with only the line cap converted. The
		/// result replaces the element's line info.
		/// </summary>
		private static void LoadLineFormat(Aspose.Cells.Drawing.Shape shape, ShapeElement element)
		{
			LineFormatData lineData = shape.GetLineFormatData();
			LineInfo lineInfo = new LineInfo();
			lineInfo.SetLineCap(ConvertLineCap(lineData.GetLineCap()));
			lineInfo.method_1(lineData.method_2());
			lineInfo.ForeColor = lineData.ForeColor;
			lineInfo.SetShadowVisible(lineData.IsShadowVisible());
			lineInfo.method_21(lineData.method_17());
			lineInfo.SetShadowOffsetX(lineData.GetShadowOffsetX());
			lineInfo.SetShadowOffsetY(lineData.GetShadowOffsetY());
			lineInfo.SetShadowBlur(lineData.GetShadowBlur());
			lineInfo.method_18(lineData.method_15());
			lineInfo.SetShadowTransparency(lineData.GetShadowTransparency());
			lineInfo.method_14(lineData.method_12());
			lineInfo.method_15(lineData.method_13());
			lineInfo.method_10(lineData.method_8());
			lineInfo.method_12(lineData.method_10());
			lineInfo.method_11(lineData.method_9());
			lineInfo.method_13(lineData.method_11());
			lineInfo.method_8(lineData.method_6());
			lineInfo.method_9(lineData.method_7());
			lineInfo.WeightPt = lineData.WeightPt;
			element.SetLineInfo(lineInfo);
		}

		/// <summary>
		/// Unlisted cap kinds map to the same value as Square.
		/// </summary>
		private static LineCapKind ConvertLineCap(LineCapSource lineCap)
		{
			switch (lineCap)
			{
			case LineCapSource.Flat:
				return LineCapKind.const_0;
			case LineCapSource.Square:
				return LineCapKind.const_1;
			case LineCapSource.Round:
				return LineCapKind.const_2;
			case LineCapSource.Triangle:
				return LineCapKind.const_3;
			case LineCapSource.Anchor:
				return LineCapKind.const_4;
			case LineCapSource.Custom:
				return LineCapKind.const_5;
			default:
				return LineCapKind.const_1;
			}
		}
	}
}
