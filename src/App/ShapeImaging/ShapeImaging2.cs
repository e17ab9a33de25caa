/*
 * Converts spreadsheet drawing shapes into raster images or bounding rectangles. A chart is handed
 * to the chart's own rendering. Every other shape is first copied into a ShapeInfo by
 * LoadShapeState, which fills in geometry, text, fill, line and control values, and for a group
 * builds one child ShapeInfo per member in z-order. The image entry points then move ungrouped
 * shapes to the origin, check IsDrawable, and build a raster context sized from the ShapeInfo
 * bounds; that context either writes to the given stream or returns a Bitmap. The many Map methods
 * translate library enumerations into the renderer's own kinds, and values they do not list fall
 * to a fixed default.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

using Aspose.Cells;
using Aspose.Cells.Drawing;
using Aspose.Cells.Charts;
using Aspose.Cells.Rendering;

using App.Formatting.Tokens;
using Snapshots;
using FontData;
using App.DrawingSurfaces;
using GradientSerialization;
using Shapes;
using App.Shapes;

using AdjustValue = Shapes.AdjustValue;
using FillPattern = Aspose.Cells.Drawing.FillPattern;
using Font = System.Drawing.Font;
using HatchStyle = System.Drawing.Drawing2D.HatchStyle;

namespace App.ShapeImaging
{
	/// <summary>
	/// Holds no state: every member is static and each call builds its own ShapeInfo. The only
	/// thing shared between calls is the isChanged flag that LoadShapeState clears on the source
	/// shape.
	/// </summary>
	internal class ShapeImaging2
	{
		/// <summary>
		/// Returns the area a shape covers. Unlike the image methods, it does not reset X and Y to
		/// zero, so the rectangle keeps the shape's sheet position, or its offset inside its
		/// groups.
		/// </summary>
		internal static RectangleF Calculate(Shape shape)
		{
			Chart chart;
			if (shape.MsoDrawingType == MsoDrawingType.Chart)
			{
				chart = ((ChartShape) shape).GetChart();
				// For charts the rectangle is read straight from the chart object's Left, Top,
				// Width and Height, and no ShapeInfo is built.
				RectangleF bounds = new RectangleF((float) chart.ChartObject.Left, (float) chart.ChartObject.Top, (float) chart.ChartObject.Width, (float) chart.ChartObject.Height);
				return bounds;
			}
			// The ShapeKind chosen by MapShapeKind decides whether LoadShapeState goes past the
			// text margins. A kind of None stops loading early.
			ShapeInfo shapeInfo = new ShapeInfo(MapShapeKind(shape.MsoDrawingType));
			LoadShapeState(shape, shapeInfo);
			// ComputeBounds runs on the fully loaded state before GetComputedBounds reads its
			// result, so loading must finish first.
			shapeInfo.ComputeBounds();
			return shapeInfo.GetComputedBounds();
		}

		/// <summary>
		/// Returns the position the shape was drawn from. A chart returns the origin. PointF.Empty
		/// comes back when IsDrawable rejects the shape or no context can be made.
		/// </summary>
		internal static PointF SaveShapeToStream(Stream stream, ImageOrPrintOptions options, Shape shape)
		{
			Chart chart;
			if (shape.MsoDrawingType == MsoDrawingType.Chart)
			{
				chart = ((ChartShape) shape).GetChart();
				// Charts render themselves with the caller's options. The origin is reported
				// because the chart image is not offset.
				chart.ToImage(stream, options);
				return new PointF(0f, 0f);
			}
			// The shape state is loaded before the origin reset below, because LoadShapeState is
			// what writes X and Y from Left/Top or the group offset.
			ShapeInfo shapeInfo = new ShapeInfo(MapShapeKind(shape.MsoDrawingType));
			LoadShapeState(shape, shapeInfo);
			// When IsInGroup is false the drawing is placed at the image origin instead of its sheet
			// position.
			if (!shapeInfo.IsInGroup)
			{
				shapeInfo.X = 0f;
				shapeInfo.Y = 0f;
			}
			// IsDrawable is checked after the reset, so the decision is made on the final position
			// and loaded state.
			if (!shapeInfo.IsDrawable())
			{
				return PointF.Empty;
			}
			ImageFormat imageFormat = options.ImageFormat;
			// The context is told the caller's stream and the options' image format, so output
			// goes directly into that stream.
			IGraphicsContext context = CreateContext(shape, shapeInfo, stream, imageFormat, options);
			if (context != null)
			{
				context.DrawToStream();
				// The returned point is the position after the reset, so an ungrouped shape
				// reports (0, 0).
				return new PointF(shapeInfo.X, shapeInfo.Y);
			}
			return PointF.Empty;
		}

		/// <summary>
		/// Follows the same steps as SaveShapeToStream but does not report the drawing position.
		/// Nothing is written when the shape is not drawable or no context is created.
		/// </summary>
		internal static void ToImage(Stream stream, ImageOrPrintOptions options, Shape shape)
		{
			Chart chart;
			if (shape.MsoDrawingType == MsoDrawingType.Chart)
			{
				chart = ((ChartShape) shape).GetChart();
				chart.ToImage(stream, options);
				return;
			}
			ShapeInfo shapeInfo = new ShapeInfo(MapShapeKind(shape.MsoDrawingType));
			LoadShapeState(shape, shapeInfo);
			if (!shapeInfo.IsInGroup)
			{
				shapeInfo.X = 0f;
				shapeInfo.Y = 0f;
			}
			if (!shapeInfo.IsDrawable())
			{
				return;
			}
			ImageFormat imageFormat = options.ImageFormat;
			IGraphicsContext context = CreateContext(shape, shapeInfo, stream, imageFormat, options);
			if (context != null)
			{
				context.DrawToStream();
			}
		}

		/// <summary>
		/// Renders into a new Bitmap instead of a stream. Returns null when the shape is not
		/// drawable or no context can be made; charts return whatever chart.ToImage gives.
		/// </summary>
		internal static Bitmap ToImage(ImageOrPrintOptions options, Shape shape)
		{
			Chart chart;
			if (shape.MsoDrawingType == MsoDrawingType.Chart)
			{
				chart = ((ChartShape) shape).GetChart();
				return chart.ToImage(options);
			}
			ShapeInfo shapeInfo = new ShapeInfo(MapShapeKind(shape.MsoDrawingType));
			LoadShapeState(shape, shapeInfo);
			if (!shapeInfo.IsInGroup)
			{
				shapeInfo.X = 0f;
				shapeInfo.Y = 0f;
			}
			if (!shapeInfo.IsDrawable())
			{
				return null;
			}
			// Bmp is fixed here whatever options.ImageFormat says, and a null stream is passed, so
			// the context draws into memory and DrawToBitmap hands back the result.
			ImageFormat imageFormat = ImageFormat.Bmp;
			IGraphicsContext context = CreateContext(shape, shapeInfo, null, imageFormat, options);
			if (context != null)
			{
				Bitmap result = context.DrawToBitmap();
				return result;
			}
			return null;
		}

		/// <summary>
		/// Sizes the raster from the ShapeInfo bounds and always asks the factory for its
		/// RasterMode renderer.
		/// </summary>
		private static IGraphicsContext CreateContext(Shape shape, ShapeInfo shapeInfo, Stream stream, ImageFormat imageFormat, ImageOrPrintOptions options)
		{
			int kind = ImageRenderFactory.RasterMode;
			RectangleF bounds = shapeInfo.GetBounds();
			SizeF size = bounds.Size;
			// Fractional sizes are rounded up so the edge pixels are not cut off. For example,
			// bounds of 100.2 by 50.0 give a 101 by 50 image.
			return ImageRenderFactory.CreateRenderer(kind, (int) Math.Ceiling(size.Width), (int) Math.Ceiling(size.Height), imageFormat, options, stream, shapeInfo);
		}

		/// <summary>
		/// Adds up the offset of a grouped shape through every enclosing group until IsDrawable is
		/// false. LeftInShape and TopInShape are on a 0–4000 scale of the parent's size. For
		/// example, LeftInShape 1000 in a parent 200 wide adds 50. The outermost group's own Left
		/// and Top are never added here.
		/// </summary>
		private static float[] GetGroupOffset(Shape shape)
		{
			float left = 0f;
			float top = 0f;
			// Each pass adds the current shape's offset inside its direct parent and then moves up
			// one level. A shape two groups deep therefore sums its own offset and its parent's
			// offset.
			for (Shape current = shape; current.IsInGroup(); current = (Shape) current.GetGroup())
			{
				Shape parent = (Shape) current.GetGroup();
				// The division happens in float, so fractional offsets are kept. For example,
				// LeftInShape 1 in a parent 3000 wide adds 0.75.
				left += current.LeftInShape * parent.Width / 4000f;
				top += current.TopInShape * parent.Height / 4000f;
			}
			float[] offset = new float[]
			{
				left,
				top
			};
			return offset;
		}

		/// <summary>
		/// Shifts X and Y for shapes lying near a quarter turn, so a rotated box stays centred on
		/// the same point. It applies only to grouped shapes and the five preset types listed
		/// below; others keep the position they were given.
		/// </summary>
		private static void AdjustForRotation(Shape shape, ShapeInfo shapeInfo)
		{
			bool adjust = false;
			if (shape.IsInGroup())
			{
				adjust = true;
			}
			else if (shape.AutoShapeType == AutoShapeType.Line || shape.AutoShapeType == AutoShapeType.StraightConnector || shape.AutoShapeType == AutoShapeType.RightArrow || shape.AutoShapeType == AutoShapeType.LeftBrace || shape.AutoShapeType == AutoShapeType.TextPlainText)
			{
				adjust = true;
			}
			if (adjust)
			{
				double angle = shape.RotationAngle;
				// Brings any angle into 0 up to but not including 360. For example, -90 gives -90
				// after the modulo, and adding 360 makes it 270.
				angle %= 360.0;
				if (angle < 0.0)
				{
					angle += 360.0;
				}
				// The difference and its halving use integer arithmetic, so an odd difference
				// loses half a unit. For example, 101 by 40 gives 61, and 61 / 2 is 30.
				int difference = Math.Abs(shape.Width - shape.Height);
				if (shape.Width > shape.Height)
				{
					// The ranges 45–135 and 225–315 are the near-vertical orientations. For
					// example, a 100 by 40 shape at 90 degrees moves 30 right and 30 up.
					if ((angle >= 45.0 && angle < 135.0) || (angle >= 225.0 && angle < 315.0))
					{
						shapeInfo.X += (float) (difference / 2);
						shapeInfo.Y -= (float) (difference / 2);
						return;
					}
					return;
				}
				else if ((angle >= 45.0 && angle < 135.0) || (angle >= 225.0 && angle < 315.0))
				{
					shapeInfo.X -= (float) (difference / 2);
					shapeInfo.Y += (float) (difference / 2);
				}
			}
		}

		/// <summary>
		/// Copies everything the renderer needs from a library shape into shapeInfo, and recurses
		/// into group members. Text margins and SourceShape are set first, so even shapes rejected
		/// by the early returns carry them. A rejected shape gets no position, fill, line or flip
		/// data, and its isChanged flag is not cleared.
		/// </summary>
		internal static void LoadShapeState(Shape shape, ShapeInfo shapeInfo)
		{
			MsoTextFrame textFrame = shape.TextFrame;
			TextMargins margins = new TextMargins();
			shapeInfo.SourceShape = shape;
			if (!shape.TextFrame.IsAutoMargin)
			{
				// Margins are converted from points to pixels as pt × dpi / 72 and truncated. For
				// example, 7.2 pt at 96 dpi gives 9.6, stored as 9.
				margins.LeftMargin = (int) (textFrame.LeftMarginPt * (double) shape.GetWorksheets().GetDpi() / 72.0);
				margins.TopMargin = (int) (textFrame.TopMarginPt * (double) shape.GetWorksheets().GetVerticalDpi() / 72.0);
				margins.RightMargin = (int) (textFrame.RightMarginPt * (double) shape.GetWorksheets().GetVerticalDpi() / 72.0);
				margins.BottomMargin = (int) (textFrame.BottomMarginPt * (double) shape.GetWorksheets().GetVerticalDpi() / 72.0);
			}
			else
			{
				// With automatic margins all four are zero rather than derived from the shape
				// size.
				margins.LeftMargin = 0.0;
				margins.TopMargin = 0.0;
				margins.RightMargin = 0.0;
				margins.BottomMargin = 0.0;
			}
			shapeInfo.SetTextMargins(margins);
			// Shapes whose drawing type maps to None, have an unusable size (see HasValidSize) or
			// are hidden stop here.
			if (shapeInfo.Type == ShapeKind.None)
			{
				return;
			}
			if (!HasValidSize(shape))
			{
				return;
			}
			if (shape.IsHidden)
			{
				return;
			}
			// The rotated bounds supply Width and Height (indices 2 and 3), while the position
			// comes from Left/Top or the group offset.
			int[] bounds = shape.GetRotatedBounds(shape.RotationAngle);
			if (!shape.IsInGroup())
			{
				shapeInfo.X = shape.Left;
				shapeInfo.Y = shape.Top;
			}
			else
			{
				float[] offset = GetGroupOffset(shape);
				shapeInfo.X = offset[0];
				shapeInfo.Y = offset[1];
			}
			// The rotation adjustment must come after X and Y are set, because it shifts the
			// values just written.
			AdjustForRotation(shape, shapeInfo);
			shapeInfo.Width = bounds[2];
			shapeInfo.Height = bounds[3];
			shapeInfo.IsRotatedAnchor = shape.IsRotatedAnchor();
			shapeInfo.AutoShapeType = shape.AutoShapeType;
			// Picture, OleObject and any type without a case here skip straight to the fill, line
			// and flip loading after the switch.
			switch (shape.MsoDrawingType)
			{
			case MsoDrawingType.Group:
			{
				GroupShape groupShape = (GroupShape) shape;
				// Insertion sort by ZOrderPosition: each member goes before the first one with a
				// strictly higher value. Equal values therefore keep their original order. For
				// example, members with z 3, 1, 2 end up as 1, 2, 3.
				ArrayList sorted = new ArrayList();
				foreach (Shape grouped in groupShape.GetGroupedShapes())
				{
					if (sorted.Count == 0)
					{
						sorted.Add(grouped);
					}
					else
					{
						bool inserted = false;
						int i;
						for (i = 0; i < sorted.Count; i++)
						{
							Shape other = (Shape) sorted[i];
							if (other.ZOrderPosition > grouped.ZOrderPosition)
							{
								break;
							}
						}
						if (i < sorted.Count)
						{
							sorted.Insert(i, grouped);
							inserted = true;
						}
						// When no higher value was found, i equals the count and the member is
						// appended at the end.
						if (!inserted)
						{
							sorted.Add(grouped);
						}
					}
				}
				int j = 0;
				while (j < sorted.Count)
				{
					Shape child = (Shape) sorted[j];
					// Each member gets its own ShapeInfo. Its IsInGroup and parent link are set
					// before the recursive load, so grouped members position themselves through
					// GetGroupOffset.
					ShapeInfo childInfo = new ShapeInfo(MapShapeKind(child.MsoDrawingType));
					// Each child links back to its group and is marked with IsInGroup. Chart children
					// also carry their chart for drawing inside the group.
					childInfo.parent = shapeInfo;
					childInfo.IsInGroup = true;
					if (child.MsoDrawingType == MsoDrawingType.Chart)
					{
						childInfo.IsGroupedChart = true;
						childInfo.Chart = ((ChartShape) sorted[j]).GetChart();
					}
					// Recursion handles nested groups, so the ShapeInfo tree mirrors the group
					// tree with each level in z-order.
					LoadShapeState(child, childInfo);
					shapeInfo.Children.Add(childInfo);
					j++;
				}
				break;
			}
			case MsoDrawingType.Line:
			{
				LineShape lineShape = (LineShape) shape;
				LoadArrowheads(lineShape, shapeInfo);
				// Lines get arrowheads, a flip mode and a rounded rotation, but no text.
				SetFlipMode(shape, shapeInfo);
				LoadRotation(shape, shapeInfo);
				break;
			}
			case MsoDrawingType.Rectangle:
			{
				RectangleShape rectangleShape = (RectangleShape) shape;
				LoadText(rectangleShape.GetRichText(), shapeInfo);
				LoadRotation(shape, shapeInfo);
				break;
			}
			case MsoDrawingType.Oval:
			{
				Oval oval = (Oval) shape;
				LoadText(oval.GetRichText(), shapeInfo);
				break;
			}
			// Arc has its own case here even though MapShapeKind reports it as CellsDrawing. It
			// loads flip, text, adjust values and rotation, but no arrowheads or paths.
			case MsoDrawingType.Arc:
				SetFlipMode(shape, shapeInfo);
				LoadText(shape.GetRichText(), shapeInfo);
				LoadAdjustValues(shape, shapeInfo);
				LoadRotation(shape, shapeInfo);
				break;
			case MsoDrawingType.TextBox:
			{
				TextBox textBox = (TextBox) shape;
				LoadText(textBox.GetRichText(), shapeInfo);
				break;
			}
			case MsoDrawingType.Button:
			{
				Button button = (Button) shape;
				LoadText(button.GetRichText(), shapeInfo);
				break;
			}
			// Polygons load the same data as CellsDrawing except the separate LineInfo from
			// LoadLineFormat.
			case MsoDrawingType.Polygon:
				SetFlipMode(shape, shapeInfo);
				LoadArrowheads(shape, shapeInfo);
				LoadAdjustValues(shape, shapeInfo);
				LoadText(shape.GetRichText(), shapeInfo);
				LoadRotation(shape, shapeInfo);
				LoadTextEffect(shape, shapeInfo);
				LoadPaths(shape, shapeInfo);
				break;
			case MsoDrawingType.CheckBox:
			{
				CheckBox checkBox = (CheckBox) shape;
				LoadText(checkBox.GetRichText(), shapeInfo);
				// The three-way check value maps to unchecked, checked or mixed; radio buttons
				// below only ever get checked or unchecked.
				shapeInfo.SetCheckState(MapCheckState(checkBox.CheckedValue));
				break;
			}
			case MsoDrawingType.RadioButton:
			{
				RadioButton radioButton = (RadioButton) shape;
				LoadText(radioButton.GetRichText(), shapeInfo);
				if (radioButton.IsChecked)
				{
					shapeInfo.SetCheckState(CheckState.const_1);
				}
				else
				{
					shapeInfo.SetCheckState(CheckState.const_0);
				}
				break;
			}
			case MsoDrawingType.Label:
			{
				Label label = (Label) shape;
				LoadText(label.GetRichText(), shapeInfo);
				break;
			}
			case MsoDrawingType.Spinner:
			{
				Spinner spinner = (Spinner) shape;
				// Spinners and scroll bars carry only their value range and current value; they
				// get no text.
				shapeInfo.CurrentValue = spinner.CurrentValue;
				shapeInfo.Min = spinner.Min;
				shapeInfo.Max = spinner.Max;
				break;
			}
			case MsoDrawingType.ScrollBar:
			{
				ScrollBar scrollBar = (ScrollBar) shape;
				shapeInfo.CurrentValue = scrollBar.CurrentValue;
				shapeInfo.Min = scrollBar.Min;
				shapeInfo.Max = scrollBar.Max;
				break;
			}
			case MsoDrawingType.ListBox:
			{
				ListBox listBox = (ListBox) shape;
				// Items are read only when an input range is named. Without one the list stays
				// empty and any selection is also skipped, since that check sits inside this
				// block.
				if (listBox.InputRange != null && listBox.InputRange != "")
				{
					Range range = listBox.GetInputRange();
					if (range != null)
					{
						// Only the first column of the range is read, one item per row. Missing
						// cells add an empty string, so item positions still match rows. For
						// example, a range of three rows by two columns gives three items from its
						// first column.
						for (int row = range.Area.StartRow; row <= range.Area.EndRow; row++)
						{
							Cell cell = range.cells_0.CheckCell(row, range.Area.StartColumn);
							if (cell == null)
							{
								shapeInfo.GetItems().Add("");
							}
							else
							{
								// The cell's display string is used, so items show formatted
								// values rather than raw ones.
								shapeInfo.GetItems().Add(cell.GetDisplayString());
							}
						}
					}
					if (listBox.GetSelectedList() != null)
					{
						shapeInfo.SetSelectedItems(listBox.GetSelectedList());
					}
				}
				break;
			}
			case MsoDrawingType.GroupBox:
			{
				GroupBox groupBox = (GroupBox) shape;
				LoadText(groupBox.GetRichText(), shapeInfo);
				break;
			}
			case MsoDrawingType.ComboBox:
			{
				ComboBox comboBox = (ComboBox) shape;
				if (comboBox.InputRange != null && comboBox.InputRange != "")
				{
					Range inputRange = comboBox.GetInputRange();
					if (inputRange != null)
					{
						for (int row = inputRange.Area.StartRow; row <= inputRange.Area.EndRow; row++)
						{
							Cell cell = inputRange.cells_0.CheckCell(row, inputRange.Area.StartColumn);
							if (cell == null)
							{
								shapeInfo.GetItems().Add("");
							}
							else
							{
								shapeInfo.GetItems().Add(cell.GetDisplayString());
							}
						}
					}
					// The combo box keeps a single selected value, whereas the list box above
					// passes its whole selection list.
					if (comboBox.SelectedValue != null)
					{
						shapeInfo.SetSelectedValue(comboBox.SelectedValue);
					}
				}
				break;
			}
			case MsoDrawingType.Comment:
			{
				CommentShape commentShape = (CommentShape) shape;
				// The comment's cell and its upper-left anchor cell are stored before the text.
				// The text comes from the attached comment, not from the shape.
				LoadCommentAnchor(commentShape, shapeInfo);
				LoadText(commentShape.GetComment().GetRichText(), shapeInfo);
				break;
			}
			// CellsDrawing loads the fullest set: flip, arrowheads, adjust values, text, rotation,
			// text effect, a separate LineInfo and custom paths.
			case MsoDrawingType.CellsDrawing:
				SetFlipMode(shape, shapeInfo);
				LoadArrowheads((CellsDrawing) shape, shapeInfo);
				LoadAdjustValues(shape, shapeInfo);
				LoadText(shape.GetRichText(), shapeInfo);
				LoadRotation(shape, shapeInfo);
				LoadTextEffect(shape, shapeInfo);
				LoadLineFormat(shape, shapeInfo);
				LoadPaths(shape, shapeInfo);
				break;
			}
			// Fill, outline and flip flags are loaded for every shape that passed the early
			// returns, after the type-specific data.
			LoadFill(shape, shapeInfo);
			LoadLine(shape, shapeInfo);
			CopyFlip(shape, shapeInfo);
			// isChanged is handed to shapeInfo once and then cleared on the shape, so a second load
			// of the same shape sees false.
			shapeInfo.SetChanged(shape.isChanged);
			shape.isChanged = false;
		}

		/// <summary>
		/// Copies both flip flags for every loaded shape, while SetFlipMode's combined code is set
		/// only for lines, arcs, polygons and CellsDrawing.
		/// </summary>
		private static void CopyFlip(Shape shape, ShapeInfo shapeInfo)
		{
			shapeInfo.SetFlippedHorizontally(shape.GetRecord().GetFlags().IsFlippedHorizontally());
			shapeInfo.SetFlippedVertically(shape.GetRecord().GetFlags().IsFlippedVertically());
		}

		/// <summary>
		/// Returns false when the shape has no drawable extent.
		/// </summary>
		private static bool HasValidSize(Shape shape)
		{
			switch (shape.AutoShapeType)
			{
			// Ordinary shapes need both sides positive, so a 100 by 0 rectangle is rejected.
			default:
				if (shape.Width <= 0 || shape.Height <= 0)
				{
					return false;
				}
				break;
			case AutoShapeType.NotPrimitive:
			case AutoShapeType.Line:
			case AutoShapeType.StraightConnector:
			case AutoShapeType.ElbowConnector:
				if (shape.Width == 0 && shape.Height == 0)
				{
					return false;
				}
				if (shape.Width < 0 || shape.Height < 0)
				{
					return false;
				}
				break;
			}
			return true;
		}

		/// <summary>
		/// Turns a 0–1 transparency into an alpha and keeps the RGB. For example, 0 gives 255 and
		/// 0.5 gives 127.5, truncated to 127. A value outside 0–1 gives an alpha outside 0–255,
		/// which Color.FromArgb rejects with an exception.
		/// </summary>
		private static Color ApplyTransparency(double transparency, Color color)
		{
			return Color.FromArgb((int) ((1.0 - transparency) * 255.0), color);
		}

		/// <summary>
		/// Translates the shape's fill into shapeInfo.Fill. An invisible fill returns at once and
		/// leaves shapeInfo.Fill as constructed.
		/// </summary>
		private static void LoadFill(Shape shape, ShapeInfo shapeInfo)
		{
			if (!shape.Fill.IsVisible)
			{
				return;
			}
			FillFormat fill = shape.Fill;
			FillSettings fillState = shapeInfo.Fill.FillFormat;
			// The fill settings are attached first so the gradient, texture and pattern cases can
			// write into them. The automatic and solid cases detach them again and keep only a
			// colour.
			shapeInfo.Fill.AttachFillSettings(fillState);
			switch (fill.Type)
			{
			case Aspose.Cells.Drawing.FillType.Automatic:
				// A preset whose theme fill reference is 0 (lines, arcs, connectors, brackets and
				// braces) is left unfilled; others are filled in the reference's theme colour, as in the
				// render model, and a shape with no theme style in opaque white.
				Snapshots.LineStyleSet style = shape.Style;
				shapeInfo.Fill.SetNoFill(style != null && style.Secondary.Name == "0");
				// Transparency 0 makes the chosen colour fully opaque. The theme colour is
				// resolved against the shape's workbook.
				shapeInfo.Fill.SetColor(ApplyTransparency(0.0, (style != null && style.Secondary.Name != "0") ? style.Secondary.Color.ToDrawingColor(shape.GetWorksheets().Workbook) : Color.White));
				shapeInfo.Fill.AttachFillSettings(null);
				break;
			case Aspose.Cells.Drawing.FillType.Solid:
				shapeInfo.Fill.SetNoFill(false);
				shapeInfo.Fill.SetColor(ApplyTransparency(fill.SolidFill.Transparency, fill.SolidFill.Color));
				shapeInfo.Fill.AttachFillSettings(null);
				break;
			// None keeps the settings attached but marks the shape unfilled, so the settings are
			// not used for drawing.
			case Aspose.Cells.Drawing.FillType.None:
				shapeInfo.Fill.SetNoFill(true);
				break;
			case Aspose.Cells.Drawing.FillType.Gradient:
				shapeInfo.Fill.SetNoFill(false);
				// The gradient kind is set before the stops are loaded into the same settings
				// object.
				fillState.SetFillKind(FillKind.const_0);
				LoadGradient(shape, fillState.GetGradientFill());
				break;
			// A texture without image bytes is drawn as no fill rather than raising an error.
			case Aspose.Cells.Drawing.FillType.Texture:
				if (fill.TextureFill.ImageData == null)
				{
					shapeInfo.Fill.SetNoFill(true);
				}
				else
				{
					try
					{
						shapeInfo.Fill.SetNoFill(false);
						fillState.SetFillKind(FillKind.const_1);
						LoadTextureFill(fill, fillState.TextureFill);
						if (fill.TextureFill.ImageData != null)
						{
							byte[] buffer = fill.TextureFill.ImageData;
							MemoryStream stream = new MemoryStream(buffer);
							Image image = Image.FromStream(stream);
							fillState.TextureFill.SetImage(image);
						}
					}
					catch (Exception)
					{
						shapeInfo.Fill.SetNoFill(true);
					}
				}
				break;
			case Aspose.Cells.Drawing.FillType.Pattern:
				shapeInfo.Fill.SetNoFill(false);
				fillState.SetFillKind(FillKind.const_2);
				// Both hatch colours are made opaque when their alpha is 0, so a pattern stored
				// with zero alpha still shows.
				fillState.SetHatch(EnsureOpaque(shape.Fill.ForeColor), EnsureOpaque(shape.Fill.BackColor), MapFillPattern(fill.Pattern));
				break;
			}
		}

		/// <summary>
		/// Copies either the tiling settings or the stretch settings, never both; GetTiling decides
		/// which. A missing texture fill leaves textureFillInfo untouched.
		/// </summary>
		private static void LoadTextureFill(FillFormat fillFormat, TextureSettings textureFillInfo)
		{
			TextureFill textureFill = fillFormat.TextureFill;
			if (textureFill == null)
			{
				return;
			}
			// The tile flag is recorded in both cases, so the renderer can tell which half of the
			// settings is filled in.
			textureFillInfo.SetTile(textureFill.GetTiling());
			if (textureFill.GetTiling())
			{
				textureFillInfo.OffsetX = textureFill.TilePicOption.OffsetX;
				textureFillInfo.OffsetY = textureFill.TilePicOption.OffsetY;
				textureFillInfo.ScaleX = textureFill.TilePicOption.ScaleX;
				textureFillInfo.ScaleY = textureFill.TilePicOption.ScaleY;
				textureFillInfo.SetAlignment(MapRectangleAlignment(textureFill.TilePicOption.AlignmentType));
				textureFillInfo.MirrorType = MapMirrorType(textureFill.TilePicOption.MirrorType);
				return;
			}
			textureFillInfo.SetPictureFill(MapPictureFillType(textureFill.PicFormatOption.Type));
			textureFillInfo.SetStretchLeft(textureFill.PicFormatOption.Left);
			textureFillInfo.SetStretchRight(textureFill.PicFormatOption.Right);
			textureFillInfo.SetStretchTop(textureFill.PicFormatOption.Top);
			textureFillInfo.SetStretchBottom(textureFill.PicFormatOption.Bottom);
			textureFillInfo.SetStackScale(textureFill.PicFormatOption.Scale);
		}

		/// <summary>
		/// Stack maps to const_1, StackAndScale to const_2, and every other picture type to
		/// const_0.
		/// </summary>
		private static PictureFillKind MapPictureFillType(Aspose.Cells.Drawing.FillPictureType fillPictureType)
		{
			switch (fillPictureType)
			{
			default:
				return PictureFillKind.const_0;
			case Aspose.Cells.Drawing.FillPictureType.Stack:
				return PictureFillKind.const_1;
			case Aspose.Cells.Drawing.FillPictureType.StackAndScale:
				return PictureFillKind.const_2;
			}
		}

		/// <summary>
		/// Each mirror direction gets its own kind; any unlisted value maps to const_0.
		/// </summary>
		private static MirrorKind MapMirrorType(Aspose.Cells.Drawing.MirrorType mirrorType)
		{
			switch (mirrorType)
			{
			default:
				return MirrorKind.const_0;
			case Aspose.Cells.Drawing.MirrorType.Horizonal:
				return MirrorKind.const_1;
			case Aspose.Cells.Drawing.MirrorType.Vertical:
				return MirrorKind.const_2;
			case Aspose.Cells.Drawing.MirrorType.Both:
				return MirrorKind.const_3;
			}
		}

		/// <summary>
		/// Bottom, BottomLeft and BottomRight all map to const_0. TopLeft and any other unlisted
		/// value fall to const_7.
		/// </summary>
		private static RectAlignment MapRectangleAlignment(Aspose.Cells.Drawing.RectangleAlignmentType rectangleAlignmentType)
		{
			switch (rectangleAlignmentType)
			{
			case Aspose.Cells.Drawing.RectangleAlignmentType.Bottom:
				return RectAlignment.const_0;
			case Aspose.Cells.Drawing.RectangleAlignmentType.BottomLeft:
				return RectAlignment.const_0;
			case Aspose.Cells.Drawing.RectangleAlignmentType.BottomRight:
				return RectAlignment.const_0;
			case Aspose.Cells.Drawing.RectangleAlignmentType.Center:
				return RectAlignment.const_2;
			case Aspose.Cells.Drawing.RectangleAlignmentType.Left:
				return RectAlignment.const_4;
			case Aspose.Cells.Drawing.RectangleAlignmentType.Right:
				return RectAlignment.const_5;
			case Aspose.Cells.Drawing.RectangleAlignmentType.Top:
				return RectAlignment.const_6;
			default:
				return RectAlignment.const_7;
			case Aspose.Cells.Drawing.RectangleAlignmentType.TopRight:
				return RectAlignment.const_8;
			}
		}

		/// <summary>
		/// Copies the gradient angle, shape, direction and stops. Nothing is written when the shape
		/// has no gradient fill, which leaves the settings with whatever they already held.
		/// </summary>
		private static void LoadGradient(Shape shape, GradientSettings gradientInfo)
		{
			if (shape.Fill.GradientFill == null)
			{
				return;
			}
			GradientFill gradientFill = shape.Fill.GradientFill;
			gradientInfo.Angle = gradientFill.Angle;
			gradientInfo.SetGradientShape(MapGradientFillType(gradientFill.FillType));
			gradientInfo.SetDirection(MapGradientDirection(gradientFill.DirectionType));
			// Stops are added in collection order, with the position cast to float and the alpha
			// computed separately from the RGB.
			for (int i = 0; i < gradientFill.GradientStops.Count; i++)
			{
				GradientStop gradientStop = gradientFill.GradientStops[i];
				int red = gradientStop.CellsColor.Color.R;
				int green = gradientStop.CellsColor.Color.G;
				int blue = gradientStop.CellsColor.Color.B;
				// GetAlpha is a percentage from 0 to 100 that is scaled to an alpha. For example,
				// 50 gives 127 with integer division.
				Color color = Color.FromArgb(gradientStop.GetAlpha() * 255 / 100, red, green, blue);
				gradientInfo.GradientStops.Add(color, (float) gradientStop.Position);
			}
		}

		/// <summary>
		/// Linear maps to const_0, Radial to const_2, Path to const_3, and all other gradient types
		/// to const_1.
		/// </summary>
		internal static GradientShape MapGradientFillType(Aspose.Cells.Drawing.GradientFillType gradientFillType)
		{
			switch (gradientFillType)
			{
			case Aspose.Cells.Drawing.GradientFillType.Linear:
				return GradientShape.const_0;
			case Aspose.Cells.Drawing.GradientFillType.Radial:
				return GradientShape.const_2;
			default:
				return GradientShape.const_1;
			case Aspose.Cells.Drawing.GradientFillType.Path:
				return GradientShape.const_3;
			}
		}

		/// <summary>
		/// The five corner and centre directions map to const_0 to const_4; any other direction
		/// maps to const_5.
		/// </summary>
		internal static GradientDirection MapGradientDirection(Aspose.Cells.Drawing.GradientDirectionType gradientDirectionType)
		{
			switch (gradientDirectionType)
			{
			default:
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
			}
		}

		/// <summary>
		/// Sets the outline's visibility every time, but copies dash, style, weight and colour only
		/// when the outline is visible.
		/// </summary>
		private static void LoadLine(Shape shape, ShapeInfo shapeInfo)
		{
			shapeInfo.Line.SetVisible(shape.LineFormat.IsVisible);
			if (shape.LineFormat.IsVisible)
			{
				MsoLineFormat lineFormat = shape.LineFormat;
				shapeInfo.Line.DashStyle = MapDashStyle(lineFormat.DashStyle);
				shapeInfo.Line.Style = MapLineStyle(lineFormat.Style);
				// The weight is converted from points to pixels at the vertical dpi and rounded
				// half up. For example, 1.5 pt at 96 dpi gives 2.0 + 0.5, stored as 2.
				shapeInfo.Line.Weight = (int) (lineFormat.Weight * (double) shape.GetWorksheets().GetVerticalDpi() / 72.0 + 0.5);
				// Very thin lines are raised to one pixel, so 0.25 pt, which rounds to 0, still
				// draws.
				if (shapeInfo.Line.Weight < 1f)
				{
					shapeInfo.Line.Weight = 1f;
				}
				shapeInfo.Line.ForeColor = ApplyTransparency(lineFormat.Transparency, lineFormat.ForeColor);
			}
		}

		/// <summary>
		/// Sets style, length and width for both line ends from the shape's line format. The
		/// callers pass LineShape, Shape or CellsDrawing, and all are read through the Shape base.
		/// </summary>
		private static void LoadArrowheads(Shape shape, ShapeInfo shapeInfo)
		{
			shapeInfo.Line.SetBeginArrowheadStyle(MapArrowheadStyle(shape.LineFormat.BeginArrowheadStyle));
			shapeInfo.Line.SetBeginArrowheadLength(MapArrowheadLength(shape.LineFormat.BeginArrowheadLength));
			shapeInfo.Line.SetBeginArrowheadWidth(MapArrowheadWidth(shape.LineFormat.BeginArrowheadWidth));
			shapeInfo.Line.SetEndArrowheadStyle(MapArrowheadStyle(shape.LineFormat.EndArrowheadStyle));
			shapeInfo.Line.SetEndArrowheadLength(MapArrowheadLength(shape.LineFormat.EndArrowheadLength));
			shapeInfo.Line.SetEndArrowheadWidth(MapArrowheadWidth(shape.LineFormat.EndArrowheadWidth));
		}

		/// <summary>
		/// Copies text, font, colour, alignment and orientation from a rich text holder. Null or
		/// empty text returns at once, so alignment and orientation then stay at their ShapeInfo
		/// values.
		/// </summary>
		private static void LoadText(RichTextCell textCell, ShapeInfo shapeInfo)
		{
			if (textCell.Text == null || textCell.Text == "")
			{
				return;
			}
			shapeInfo.Text = textCell.Text;
			// The font and colour are taken from the whole-cell font only when one is set, and the
			// colour is forced opaque with alpha 255.
			if (textCell.GetFontIfSet() != null)
			{
				shapeInfo.Font = ToDrawingFont(textCell.Font);
				shapeInfo.FontColor = Color.FromArgb(255, textCell.Font.Color);
			}
			// The same mapping serves both axes, so a horizontal value arriving as vertical, or
			// the reverse, falls to its own TextAlignment entry.
			shapeInfo.TextHorizontalAlignment = MapTextAlignment(textCell.TextHorizontalAlignment);
			shapeInfo.TextVerticalAlignment = MapTextAlignment(textCell.TextVerticalAlignment);
			shapeInfo.SetTextOrientation(MapTextOrientation(textCell.TextOrientationType));
			// Plain text stops here. Only rich text goes on to build per-run fonts.
			if (!textCell.IsRichText)
			{
				return;
			}
			ArrayList characters = textCell.GetCharacters();
			// With a single run, only that run's font replaces the whole-cell font. The colour set
			// above stays, and no TextRun is added.
			if (characters.Count == 1)
			{
				FontSetting fontSetting = (FontSetting) characters[0];
				shapeInfo.Font = ToDrawingFont(fontSetting.Font);
				return;
			}
			bool uniform = true;
			Color firstColor = Color.Empty;
			Font firstFont = null;
			for (int i = 0; i < characters.Count; i++)
			{
				FontSetting fontSetting = (FontSetting) characters[i];
				// Each run's StartIndex and Length must lie inside Text, or Substring throws.
				string text = textCell.Text.Substring(fontSetting.StartIndex, fontSetting.Length);
				Font runFont = ToDrawingFont(fontSetting.Font);
				// The shape-wide colour is overwritten on every pass, so after the loop it holds
				// the last run's colour unless the uniform check below resets it.
				shapeInfo.FontColor = Color.FromArgb(255, fontSetting.Font.Color);
				if (i == 0)
				{
					firstFont = runFont;
					firstColor = Color.FromArgb(255, fontSetting.Font.Color);
				}
				else if ((uniform && (!SameFont(firstFont, runFont) || firstColor.R != fontSetting.Font.Color.R || firstColor.G != fontSetting.Font.Color.G || firstColor.B != fontSetting.Font.Color.B)) || HasSpecialEffects(fontSetting.Font))
				{
					uniform = false;
				}
				// Every run becomes a TextRun with its own font and opaque colour, whether the
				// runs are uniform or not.
				TextRun run = new TextRun(text, runFont, Color.FromArgb(255, fontSetting.Font.Color), TextRunKind.const_2);
				shapeInfo.GetTextRuns().Add(run);
			}
			// When all runs match, the shape-wide font and colour become the first run's. This
			// undoes the last-run colour left by the loop.
			if (uniform && characters.Count > 1)
			{
				shapeInfo.Font = firstFont;
				shapeInfo.FontColor = firstColor;
			}
		}

		/// <summary>
		/// Compares name, size and the four style flags. Colour is not part of the check; LoadText
		/// compares it separately.
		/// </summary>
		private static bool SameFont(Font first, Font second)
		{
			if (first.Name != second.Name)
			{
				return false;
			}
			if (first.Size != second.Size)
			{
				return false;
			}
			if (first.Bold != second.Bold)
			{
				return false;
			}
			if (first.Italic != second.Italic)
			{
				return false;
			}
			if (first.Strikeout != second.Strikeout)
			{
				return false;
			}
			if (first.Underline != second.Underline)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// A sub- or superscript counts as an effect only when its offset is non-zero. Any caps
		/// setting other than None, or normalized heights, also counts.
		/// </summary>
		private static bool HasSpecialEffects(Aspose.Cells.Font font)
		{
			if (font.IsSubscript || font.IsSuperscript)
			{
				if (font.ScriptOffset != 0.0)
				{
					return true;
				}
			}
			if (font.CapsType != TextCapsType.None)
			{
				return true;
			}
			if (font.IsNormalizeHeights)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Stores the comment's own cell and the cell holding the box's upper-left corner, as row
		/// and column pairs.
		/// </summary>
		private static void LoadCommentAnchor(CommentShape commentShape, ShapeInfo shapeInfo)
		{
			shapeInfo.SetCommentColumn(commentShape.Comment.Column);
			shapeInfo.SetCommentRow(commentShape.Comment.Row);
			shapeInfo.SetUpperLeftColumn(commentShape.UpperLeftColumn);
			shapeInfo.SetUpperLeftRow(commentShape.UpperLeftRow);
		}

		/// <summary>
		/// FlipMode encodes the flip: 1 for neither method_10 nor method_12, 2 for method_10 only, 3
		/// for both, and 4 for method_12 only.
		/// </summary>
		private static void SetFlipMode(Shape shape, ShapeInfo shapeInfo)
		{
			// The flip flags are read fresh from the record for every test. Vertical flip alone
			// gives 2, and horizontal alone falls through to 4.
			if (!shape.GetRecord().GetFlags().IsFlippedVertically() && !shape.GetRecord().GetFlags().IsFlippedHorizontally())
			{
				shapeInfo.FlipMode = 1;
				return;
			}
			if (shape.GetRecord().GetFlags().IsFlippedVertically() && shape.GetRecord().GetFlags().IsFlippedHorizontally())
			{
				shapeInfo.FlipMode = 3;
				return;
			}
			if (shape.GetRecord().GetFlags().IsFlippedVertically() && !shape.GetRecord().GetFlags().IsFlippedHorizontally())
			{
				shapeInfo.FlipMode = 2;
				return;
			}
			shapeInfo.FlipMode = 4;
		}

		/// <summary>
		/// Builds a System.Drawing font with the same name and size. Bold, italic and strikeout set
		/// their flags, and every underline type other than None becomes the single Underline flag.
		/// </summary>
		internal static Font ToDrawingFont(Aspose.Cells.Font font)
		{
			FontStyle fontStyle = FontStyle.Regular;
			if (font.IsBold)
			{
				fontStyle |= FontStyle.Bold;
			}
			if (font.IsItalic)
			{
				fontStyle |= FontStyle.Italic;
			}
			if (font.IsStrikeout)
			{
				fontStyle |= FontStyle.Strikeout;
			}
			if (font.Underline != FontUnderlineType.None)
			{
				fontStyle |= FontStyle.Underline;
			}
			// DoubleSize is used as the em size in points, which is the Font constructor's default
			// unit.
			double doubleSize = font.DoubleSize;
			Font result;
			try
			{
				result = new Font(font.Name, (float) doubleSize, fontStyle);
			}
			catch
			{
				// If the constructor throws, for example because the family lacks the requested
				// style, the resolver's style is used with the same name and size. A second
				// failure here is not caught.
				FallbackFontInfo fallback = FontFallbackResolver.GetFallbackFont(font.Name, fontStyle, false);
				result = new Font(font.Name, (float) doubleSize, fallback.Style);
			}
			return result;
		}

		/// <summary>
		/// Only a fully transparent colour is changed, to alpha 255 with the same RGB. Partially
		/// transparent colours are returned as they are.
		/// </summary>
		private static Color EnsureOpaque(Color color)
		{
			if (color.A == 0)
			{
				return Color.FromArgb(255, color);
			}
			return color;
		}

		/// <summary>
		/// Translates the drawing type into the renderer's shape kind. Arc shares the CellsDrawing
		/// kind, although LoadShapeState still loads it through its own case.
		/// </summary>
		internal static ShapeKind MapShapeKind(MsoDrawingType msoDrawingType)
		{
			switch (msoDrawingType)
			{
			case MsoDrawingType.Group:
				return ShapeKind.Group;
			case MsoDrawingType.Line:
				return ShapeKind.Line;
			case MsoDrawingType.Rectangle:
				return ShapeKind.Rectangle;
			case MsoDrawingType.Oval:
				return ShapeKind.Oval;
			case MsoDrawingType.Chart:
				return ShapeKind.Chart;
			case MsoDrawingType.TextBox:
				return ShapeKind.TextBox;
			case MsoDrawingType.Button:
				return ShapeKind.Button;
			case MsoDrawingType.Picture:
				return ShapeKind.Picture;
			case MsoDrawingType.Polygon:
				return ShapeKind.Polygon;
			case MsoDrawingType.CheckBox:
				return ShapeKind.CheckBox;
			case MsoDrawingType.RadioButton:
				return ShapeKind.RadioButton;
			case MsoDrawingType.Label:
				return ShapeKind.Label;
			case MsoDrawingType.Comment:
				return ShapeKind.Comment;
			case MsoDrawingType.Spinner:
				return ShapeKind.Spinner;
			case MsoDrawingType.ScrollBar:
				return ShapeKind.ScrollBar;
			case MsoDrawingType.ListBox:
				return ShapeKind.ListBox;
			case MsoDrawingType.GroupBox:
				return ShapeKind.GroupBox;
			case MsoDrawingType.ComboBox:
				return ShapeKind.ComboBox;
			case MsoDrawingType.OleObject:
				return ShapeKind.OleObject;
			case MsoDrawingType.CellsDrawing:
			case MsoDrawingType.Arc:
				return ShapeKind.CellsDrawing;
			case MsoDrawingType.Unknown:
				return ShapeKind.Unknown;
			// Unlisted drawing types become None, which makes LoadShapeState stop after setting
			// margins.
			default:
				return ShapeKind.None;
			}
		}

		/// <summary>
		/// Solid and any unlisted dash style both map to const_6; the other seven styles each get
		/// their own kind.
		/// </summary>
		private static DashStyleKind MapDashStyle(MsoLineDashStyle msoLineDashStyle)
		{
			switch (msoLineDashStyle)
			{
			default:
				return DashStyleKind.const_6;
			case MsoLineDashStyle.Dash:
				return DashStyleKind.const_0;
			case MsoLineDashStyle.DashDot:
				return DashStyleKind.const_1;
			case MsoLineDashStyle.DashDotDot:
				return DashStyleKind.const_4;
			case MsoLineDashStyle.DashLongDash:
				return DashStyleKind.const_2;
			case MsoLineDashStyle.DashLongDashDot:
				return DashStyleKind.const_3;
			case MsoLineDashStyle.RoundDot:
				return DashStyleKind.const_5;
			case MsoLineDashStyle.Solid:
				return DashStyleKind.const_6;
			case MsoLineDashStyle.SquareDot:
				return DashStyleKind.const_7;
			}
		}

		/// <summary>
		/// Single and any unlisted line style both map to const_0.
		/// </summary>
		private static LineStyle MapLineStyle(MsoLineStyle msoLineStyle)
		{
			switch (msoLineStyle)
			{
			default:
				return LineStyle.const_0;
			case MsoLineStyle.Single:
				return LineStyle.const_0;
			case MsoLineStyle.ThickBetweenThin:
				return LineStyle.const_1;
			case MsoLineStyle.ThinThick:
				return LineStyle.const_2;
			case MsoLineStyle.ThickThin:
				return LineStyle.const_3;
			case MsoLineStyle.ThinThin:
				return LineStyle.const_4;
			}
		}

		/// <summary>
		/// Any arrowhead style not listed, whatever its value, maps to const_0.
		/// </summary>
		private static ArrowheadStyle MapArrowheadStyle(MsoArrowheadStyle msoArrowheadStyle)
		{
			switch (msoArrowheadStyle)
			{
			default:
				return ArrowheadStyle.const_0;
			case MsoArrowheadStyle.Arrow:
				return ArrowheadStyle.const_1;
			case MsoArrowheadStyle.ArrowStealth:
				return ArrowheadStyle.const_2;
			case MsoArrowheadStyle.ArrowDiamond:
				return ArrowheadStyle.const_3;
			case MsoArrowheadStyle.ArrowOval:
				return ArrowheadStyle.const_4;
			case MsoArrowheadStyle.ArrowOpen:
				return ArrowheadStyle.const_5;
			}
		}

		/// <summary>
		/// Short and any unlisted length both map to const_0.
		/// </summary>
		private static ArrowheadLength MapArrowheadLength(MsoArrowheadLength msoArrowheadLength)
		{
			switch (msoArrowheadLength)
			{
			default:
				return ArrowheadLength.const_0;
			case MsoArrowheadLength.Short:
				return ArrowheadLength.const_0;
			case MsoArrowheadLength.Medium:
				return ArrowheadLength.const_1;
			case MsoArrowheadLength.Long:
				return ArrowheadLength.const_2;
			}
		}

		/// <summary>
		/// Width values map into the ArrowheadLengthKind type, with Narrow and any unlisted width
		/// giving const_0.
		/// </summary>
		private static ArrowheadLengthKind MapArrowheadWidth(MsoArrowheadWidth msoArrowheadWidth)
		{
			switch (msoArrowheadWidth)
			{
			default:
				return ArrowheadLengthKind.const_0;
			case MsoArrowheadWidth.Narrow:
				return ArrowheadLengthKind.const_0;
			case MsoArrowheadWidth.Medium:
				return ArrowheadLengthKind.const_1;
			case MsoArrowheadWidth.Wide:
				return ArrowheadLengthKind.const_2;
			}
		}

		/// <summary>
		/// Unchecked and any unlisted value map to const_0, Checked to const_1 and Mixed to
		/// const_2.
		/// </summary>
		private static CheckState MapCheckState(CheckValueType checkValueType)
		{
			switch (checkValueType)
			{
			default:
				return CheckState.const_0;
			case CheckValueType.UnChecked:
				return CheckState.const_0;
			case CheckValueType.Checked:
				return CheckState.const_1;
			case CheckValueType.Mixed:
				return CheckState.const_2;
			}
		}

		/// <summary>
		/// Maps each library fill pattern to the GDI+ hatch of matching name or density. Unlisted
		/// patterns fall back to Cross.
		/// </summary>
		private static HatchStyle MapFillPattern(FillPattern fillPattern)
		{
			switch (fillPattern)
			{
			default:
				return HatchStyle.Cross;
			case Aspose.Cells.Drawing.FillPattern.Gray5:
				return HatchStyle.Percent05;
			case Aspose.Cells.Drawing.FillPattern.Gray10:
				return HatchStyle.Percent10;
			case Aspose.Cells.Drawing.FillPattern.Gray20:
				return HatchStyle.Percent20;
			case Aspose.Cells.Drawing.FillPattern.Gray30:
				return HatchStyle.Percent30;
			case Aspose.Cells.Drawing.FillPattern.Gray40:
				return HatchStyle.Percent40;
			case Aspose.Cells.Drawing.FillPattern.Gray50:
				return HatchStyle.Percent50;
			case Aspose.Cells.Drawing.FillPattern.Gray60:
				return HatchStyle.Percent60;
			case Aspose.Cells.Drawing.FillPattern.Gray70:
				return HatchStyle.Percent70;
			case Aspose.Cells.Drawing.FillPattern.Gray75:
				return HatchStyle.Percent75;
			case Aspose.Cells.Drawing.FillPattern.Gray80:
				return HatchStyle.Percent80;
			case Aspose.Cells.Drawing.FillPattern.Gray90:
				return HatchStyle.Percent90;
			case Aspose.Cells.Drawing.FillPattern.Gray25:
				return HatchStyle.Percent25;
			case Aspose.Cells.Drawing.FillPattern.LightDownwardDiagonal:
				return HatchStyle.LightDownwardDiagonal;
			case Aspose.Cells.Drawing.FillPattern.LightUpwardDiagonal:
				return HatchStyle.LightUpwardDiagonal;
			case Aspose.Cells.Drawing.FillPattern.DarkDownwardDiagonal:
				return HatchStyle.DarkDownwardDiagonal;
			case Aspose.Cells.Drawing.FillPattern.DarkUpwardDiagonal:
				return HatchStyle.DarkUpwardDiagonal;
			case Aspose.Cells.Drawing.FillPattern.WideDownwardDiagonal:
				return HatchStyle.WideDownwardDiagonal;
			case Aspose.Cells.Drawing.FillPattern.WideUpwardDiagonal:
				return HatchStyle.WideUpwardDiagonal;
			case Aspose.Cells.Drawing.FillPattern.LightVertical:
				return HatchStyle.LightVertical;
			case Aspose.Cells.Drawing.FillPattern.LightHorizontal:
				return HatchStyle.LightHorizontal;
			case Aspose.Cells.Drawing.FillPattern.NarrowVertical:
				return HatchStyle.NarrowVertical;
			case Aspose.Cells.Drawing.FillPattern.NarrowHorizontal:
				return HatchStyle.NarrowHorizontal;
			case Aspose.Cells.Drawing.FillPattern.DarkVertical:
				return HatchStyle.DarkVertical;
			case Aspose.Cells.Drawing.FillPattern.DarkHorizontal:
				return HatchStyle.DarkHorizontal;
			case Aspose.Cells.Drawing.FillPattern.DashedDownwardDiagonal:
				return HatchStyle.DashedDownwardDiagonal;
			case Aspose.Cells.Drawing.FillPattern.DashedUpwardDiagonal:
				return HatchStyle.DashedUpwardDiagonal;
			case Aspose.Cells.Drawing.FillPattern.DashedVertical:
				return HatchStyle.DashedVertical;
			case Aspose.Cells.Drawing.FillPattern.DashedHorizontal:
				return HatchStyle.DashedHorizontal;
			case Aspose.Cells.Drawing.FillPattern.SmallConfetti:
				return HatchStyle.SmallConfetti;
			case Aspose.Cells.Drawing.FillPattern.LargeConfetti:
				return HatchStyle.LargeConfetti;
			case Aspose.Cells.Drawing.FillPattern.ZigZag:
				return HatchStyle.ZigZag;
			case Aspose.Cells.Drawing.FillPattern.Wave:
				return HatchStyle.Wave;
			case Aspose.Cells.Drawing.FillPattern.DiagonalBrick:
				return HatchStyle.DiagonalBrick;
			case Aspose.Cells.Drawing.FillPattern.HorizontalBrick:
				return HatchStyle.HorizontalBrick;
			case Aspose.Cells.Drawing.FillPattern.Weave:
				return HatchStyle.Weave;
			case Aspose.Cells.Drawing.FillPattern.Plaid:
				return HatchStyle.Plaid;
			case Aspose.Cells.Drawing.FillPattern.Divot:
				return HatchStyle.Divot;
			case Aspose.Cells.Drawing.FillPattern.DottedGrid:
				return HatchStyle.DottedGrid;
			case Aspose.Cells.Drawing.FillPattern.DottedDiamond:
				return HatchStyle.DottedDiamond;
			case Aspose.Cells.Drawing.FillPattern.Shingle:
				return HatchStyle.Shingle;
			case Aspose.Cells.Drawing.FillPattern.Trellis:
				return HatchStyle.Trellis;
			case Aspose.Cells.Drawing.FillPattern.Sphere:
				return HatchStyle.Sphere;
			case Aspose.Cells.Drawing.FillPattern.SmallGrid:
				return HatchStyle.SmallGrid;
			case Aspose.Cells.Drawing.FillPattern.LargeGrid:
				// LargeGrid has no hatch of its own name here and maps to Cross, the same as the
				// default.
				return HatchStyle.Cross;
			case Aspose.Cells.Drawing.FillPattern.SmallCheckerBoard:
				return HatchStyle.SmallCheckerBoard;
			case Aspose.Cells.Drawing.FillPattern.LargeCheckerBoard:
				return HatchStyle.LargeCheckerBoard;
			case Aspose.Cells.Drawing.FillPattern.OutlinedDiamond:
				return HatchStyle.OutlinedDiamond;
			case Aspose.Cells.Drawing.FillPattern.SolidDiamond:
				return HatchStyle.SolidDiamond;
			}
		}

		/// <summary>
		/// Center and any unlisted alignment both give const_1. Vertical and horizontal values
		/// share this one table.
		/// </summary>
		internal static TextAlignment MapTextAlignment(TextAlignmentType textAlignmentType)
		{
			switch (textAlignmentType)
			{
			default:
				return TextAlignment.const_1;
			case TextAlignmentType.Bottom:
				return TextAlignment.const_0;
			case TextAlignmentType.Center:
				return TextAlignment.const_1;
			case TextAlignmentType.CenterAcross:
				return TextAlignment.const_2;
			case TextAlignmentType.Distributed:
				return TextAlignment.const_3;
			case TextAlignmentType.Fill:
				return TextAlignment.const_4;
			case TextAlignmentType.General:
				return TextAlignment.const_5;
			case TextAlignmentType.Justify:
				return TextAlignment.const_6;
			case TextAlignmentType.Left:
				return TextAlignment.const_7;
			case TextAlignmentType.Right:
				return TextAlignment.const_8;
			case TextAlignmentType.Top:
				return TextAlignment.const_9;
			}
		}

		/// <summary>
		/// NoRotation and any unlisted orientation share const_2; the other three map to the named
		/// orientations shown.
		/// </summary>
		internal static TextOrientation MapTextOrientation(TextOrientationType textOrientationType)
		{
			switch (textOrientationType)
			{
			default:
				return TextOrientation.const_2;
			case TextOrientationType.NoRotation:
				return TextOrientation.const_2;
			case TextOrientationType.ClockWise:
				return TextOrientation.Upward;
			case TextOrientationType.CounterClockWise:
				return TextOrientation.Downward;
			case TextOrientationType.TopToBottom:
				return TextOrientation.Horizontal;
			}
		}

		/// <summary>
		/// Replaces any earlier adjust values with a fresh list holding only the properties present
		/// on the shape.
		/// </summary>
		private static void LoadAdjustValues(Shape shape, ShapeInfo shapeInfo)
		{
			shapeInfo.adjustValues = new ShapePropertyList();
			ShapeProperties properties = shape.GetShapeProperties();
			// The loop covers property ids 327 to 336 inclusive, ten ids. Values are added in
			// ascending id order and absent ids are skipped.
			for (int i = 327; i < 337; i++)
			{
				if (properties.HasProperty((ShapePropertyId) i))
				{
					int value = properties.GetPropertyValue((ShapePropertyId) i);
					AdjustValue adjustValue = new AdjustValue();
					adjustValue.SetPropertyId(i);
					adjustValue.Value = value;
					shapeInfo.adjustValues.Values.Add(adjustValue);
				}
			}
		}

		/// <summary>
		/// Rounds the rotation half away from zero. For example, 44.5 gives 45, -44.5 gives -45,
		/// and -10.2 gives (int)(-10.7), which is -10.
		/// </summary>
		private static void LoadRotation(Shape shape, ShapeInfo shapeInfo)
		{
			if (shape.RotationAngle >= 0.0)
			{
				shapeInfo.Rotation = (int) (shape.RotationAngle + 0.5);
				return;
			}
			shapeInfo.Rotation = (int) (shape.RotationAngle - 0.5);
		}

		/// <summary>
		/// Copies text, font and layout settings of the shape's text effect into a new
		/// TextEffectInfo that replaces the one on shapeInfo.
		/// </summary>
		private static void LoadTextEffect(Shape shape, ShapeInfo shapeInfo)
		{
			TextEffectFormat textEffect = shape.TextEffect;
			TextEffectInfo effectInfo = new TextEffectInfo();
			effectInfo.Text = textEffect.Text;
			effectInfo.FontName = textEffect.FontName;
			effectInfo.FontSize = textEffect.FontSize;
			effectInfo.FontItalic = textEffect.FontItalic;
			effectInfo.FontBold = textEffect.FontBold;
			effectInfo.RotatedChars = textEffect.RotatedChars;
			effectInfo.SetAlignment(MapTextEffectAlignment(textEffect.GetAlignment()));
			effectInfo.PresetShape = MapTextEffectPreset(textEffect.PresetShape);
			shapeInfo.SetTextEffect(effectInfo);
		}

		/// <summary>
		/// Each of the seven listed kinds maps to the alignment with the same index; any other
		/// value maps to const_1.
		/// </summary>
		private static TextEffectAlignment MapTextEffectAlignment(TextEffectKind textEffectKind)
		{
			switch (textEffectKind)
			{
			default:
				return TextEffectAlignment.const_1;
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
			}
		}

		/// <summary>
		/// Each named preset maps to the preset of the same name. Mixed keeps its own entry, and
		/// any other value becomes ArchDownCurve.
		/// </summary>
		private static TextEffectPreset MapTextEffectPreset(MsoPresetTextEffectShape msoPresetTextEffectShape)
		{
			switch (msoPresetTextEffectShape)
			{
			case MsoPresetTextEffectShape.PlainText:
				return TextEffectPreset.PlainText;
			case MsoPresetTextEffectShape.Stop:
				return TextEffectPreset.Stop;
			case MsoPresetTextEffectShape.TriangleUp:
				return TextEffectPreset.TriangleUp;
			case MsoPresetTextEffectShape.TriangleDown:
				return TextEffectPreset.TriangleDown;
			case MsoPresetTextEffectShape.ChevronUp:
				return TextEffectPreset.ChevronUp;
			case MsoPresetTextEffectShape.ChevronDown:
				return TextEffectPreset.ChevronDown;
			case MsoPresetTextEffectShape.RingInside:
				return TextEffectPreset.RingInside;
			case MsoPresetTextEffectShape.RingOutside:
				return TextEffectPreset.RingOutside;
			case MsoPresetTextEffectShape.ArchUpCurve:
				return TextEffectPreset.ArchUpCurve;
			case MsoPresetTextEffectShape.ArchDownCurve:
				return TextEffectPreset.ArchDownCurve;
			case MsoPresetTextEffectShape.CircleCurve:
				return TextEffectPreset.CircleCurve;
			case MsoPresetTextEffectShape.ButtonCurve:
				return TextEffectPreset.ButtonCurve;
			case MsoPresetTextEffectShape.ArchUpPour:
				return TextEffectPreset.ArchUpPour;
			case MsoPresetTextEffectShape.ArchDownPour:
				return TextEffectPreset.ArchDownPour;
			case MsoPresetTextEffectShape.CirclePour:
				return TextEffectPreset.CirclePour;
			case MsoPresetTextEffectShape.ButtonPour:
				return TextEffectPreset.ButtonPour;
			case MsoPresetTextEffectShape.CurveUp:
				return TextEffectPreset.CurveUp;
			case MsoPresetTextEffectShape.CurveDown:
				return TextEffectPreset.CurveDown;
			case MsoPresetTextEffectShape.CanUp:
				return TextEffectPreset.CanUp;
			case MsoPresetTextEffectShape.CanDown:
				return TextEffectPreset.CanDown;
			case MsoPresetTextEffectShape.Wave1:
				return TextEffectPreset.Wave1;
			case MsoPresetTextEffectShape.Wave2:
				return TextEffectPreset.Wave2;
			case MsoPresetTextEffectShape.DoubleWave1:
				return TextEffectPreset.DoubleWave1;
			case MsoPresetTextEffectShape.DoubleWave2:
				return TextEffectPreset.DoubleWave2;
			case MsoPresetTextEffectShape.Inflate:
				return TextEffectPreset.Inflate;
			case MsoPresetTextEffectShape.Deflate:
				return TextEffectPreset.Deflate;
			case MsoPresetTextEffectShape.InflateBottom:
				return TextEffectPreset.InflateBottom;
			case MsoPresetTextEffectShape.DeflateBottom:
				return TextEffectPreset.DeflateBottom;
			case MsoPresetTextEffectShape.InflateTop:
				return TextEffectPreset.InflateTop;
			case MsoPresetTextEffectShape.DeflateTop:
				return TextEffectPreset.DeflateTop;
			case MsoPresetTextEffectShape.DeflateInflate:
				return TextEffectPreset.DeflateInflate;
			case MsoPresetTextEffectShape.DeflateInflateDeflate:
				return TextEffectPreset.DeflateInflateDeflate;
			case MsoPresetTextEffectShape.FadeRight:
				return TextEffectPreset.FadeRight;
			case MsoPresetTextEffectShape.FadeLeft:
				return TextEffectPreset.FadeLeft;
			case MsoPresetTextEffectShape.FadeUp:
				return TextEffectPreset.FadeUp;
			case MsoPresetTextEffectShape.FadeDown:
				return TextEffectPreset.FadeDown;
			case MsoPresetTextEffectShape.SlantUp:
				return TextEffectPreset.SlantUp;
			case MsoPresetTextEffectShape.SlantDown:
				return TextEffectPreset.SlantDown;
			case MsoPresetTextEffectShape.CascadeUp:
				return TextEffectPreset.CascadeUp;
			case MsoPresetTextEffectShape.CascadeDown:
				return TextEffectPreset.CascadeDown;
			default:
				return TextEffectPreset.ArchDownCurve;
			case MsoPresetTextEffectShape.Mixed:
				return TextEffectPreset.Mixed;
			}
		}

		/// <summary>
		/// Converts path points to System.Drawing points in their original order, keeping their
		/// integer coordinates unscaled.
		/// </summary>
		private static ArrayList ToPointList(Shape shape, ShapePathPointCollection pathPoints)
		{
			ArrayList points = new ArrayList();
			for (int i = 0; i < pathPoints.Count; i++)
			{
				ShapePathPoint shapePathPoint = pathPoints[i];
				Point value = new Point(shapePathPoint.X, shapePathPoint.Y);
				points.Add(value);
			}
			return points;
		}

		/// <summary>
		/// Builds the renderer's path list from the shape's custom geometry. Shapes without custom
		/// geometry or with no paths return before anything is set, leaving shapeInfo's paths as
		/// they were.
		/// </summary>
		private static void LoadPaths(Shape shape, ShapeInfo shapeInfo)
		{
			if (!shape.HasCustomGeometry())
			{
				return;
			}
			ShapePathCollection paths = ((CustomGeometry) shape.GetGeometry()).Paths;
			PathCollectionInfo collectionInfo = new PathCollectionInfo();
			ShapeSegmentPathCollection segments = null;
			ArrayList pathList = new ArrayList();
			if (paths.Count == 0)
			{
				return;
			}
			foreach (ShapePath shapePath in paths)
			{
				ArrayList segmentList = new ArrayList();
				PathInfo pathInfo = new PathInfo();
				// A path counts as closed when isDrawn is set, and as filled for every fill mode
				// except const_4.
				pathInfo.SetClosed(shapePath.isDrawn);
				pathInfo.SetFilled(shapePath.fillMode != PathFillMode.const_4);
				PathSegmentInfo segmentInfo = null;
				segments = shapePath.PathSegementList;
				foreach (ShapeSegmentPath shapeSegmentPath in segments)
				{
					// Each segment keeps its type and points in order. The renderer rebuilds the
					// outline by walking the segments in sequence.
					segmentInfo = new PathSegmentInfo();
					segmentInfo.Type = MapPathSegmentKind(shapeSegmentPath.Type);
					segmentInfo.SetItems(ToPointList(shape, shapeSegmentPath.Points));
					segmentList.Add(segmentInfo);
				}
				pathInfo.SetSegments(segmentList);
				// Width takes width and Height takes height.
				pathInfo.Width = shapePath.width;
				pathInfo.Height = shapePath.height;
				pathList.Add(pathInfo);
			}
			collectionInfo.SetPaths(pathList);
			shapeInfo.SetPaths(collectionInfo);
		}

		/// <summary>
		/// Builds a separate LineInfo for CellsDrawing shapes, holding cap, colour, shadow and
		/// weight data beside the simpler outline set by LoadLine.
		/// </summary>
		private static void LoadLineFormat(Shape shape, ShapeInfo shapeInfo)
		{
			LineFormatData lineData = shape.GetLineFormatData();
			LineInfo lineInfo = new LineInfo();
			lineInfo.SetLineCap(MapLineCap(lineData.GetLineCap()));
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
			// The weight is stored in points as read, with no dpi conversion or one-pixel minimum,
			// unlike the Weight set in LoadLine.
			lineInfo.WeightPt = lineData.WeightPt;
			shapeInfo.SetLineInfo(lineInfo);
		}

		/// <summary>
		/// The five listed commands map to const_0 to const_4; any other segment type maps to
		/// const_5.
		/// </summary>
		private static PathSegmentKind MapPathSegmentKind(ShapePathType shapePathType)
		{
			switch (shapePathType)
			{
			case ShapePathType.LineTo:
				return PathSegmentKind.const_0;
			case ShapePathType.CubicBezierCurveTo:
				return PathSegmentKind.const_1;
			case ShapePathType.MoveTo:
				return PathSegmentKind.const_2;
			case ShapePathType.Close:
				return PathSegmentKind.const_3;
			case ShapePathType.End:
				return PathSegmentKind.const_4;
			default:
				return PathSegmentKind.const_5;
			}
		}

		/// <summary>
		/// Square and any unlisted cap both map to const_1; Custom gets const_5.
		/// </summary>
		private static LineCapKind MapLineCap(LineCapSource lineCapSource)
		{
			switch (lineCapSource)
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
			default:
				return LineCapKind.const_1;
			case LineCapSource.Custom:
				return LineCapKind.const_5;
			}
		}
	}
}
