using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using Aspose.Cells;
using Aspose.Cells.Drawing;
using App.DrawingSurfaces;

using Font = System.Drawing.Font;

namespace App.Shapes
{
	/// <summary>
	/// The render model of one worksheet drawing object: its kind and box in pixels, rotation and
	/// flips, fill, line, text, adjust values, custom geometry and control state. As the drawing of
	/// an image renderer it draws itself through ShapeRenderer2, then its grouped children.
	/// </summary>
	internal class ShapeElement : ISparklineItem
	{
		private ShapeKind kind;

		internal float X;

		internal float Y;

		internal float Width;

		internal float Height;

		internal int Rotation;

		internal AutoShapeType AutoShapeType;

		internal ShapeFill Fill = new ShapeFill();

		internal LineFormat Line;

		/// <summary>
		/// The adjust values of the preset geometry; null when the shape has none.
		/// </summary>
		internal GeometryValues adjustValues;

		internal string Text = "";

		internal Font Font = ShapeRenderer3.DefaultFont;

		internal Color FontColor = Color.Black;

		internal TextAlignment TextHorizontalAlignment = TextAlignment.Left;

		internal TextAlignment TextVerticalAlignment = TextAlignment.Top;

		internal TextDirection TextDirection;

		internal TextMargins TextFrame = new TextMargins();

		/// <summary>
		/// The ends of a line or connector, set by the painters.
		/// </summary>
		internal PointF StartPoint;

		internal PointF EndPoint;

		internal int CurrentValue;

		internal int Min;

		internal int Max;

		/// <summary>
		/// 1 no flip, 2 flipped vertically, 3 both, 4 flipped horizontally; lines and connectors
		/// read it as the direction they run in.
		/// </summary>
		internal int FlipMode = 1;

		/// <summary>
		/// The rotation of the text in degrees.
		/// </summary>
		internal short TextRotation;

		/// <summary>
		/// The group this element is drawn in, its grouped children (ShapeElement), whether it is
		/// one of them, and whether it is a chart in a group (Chart).
		/// </summary>
		internal ShapeElement parent;

		internal ArrayList Children = new ArrayList();

		internal bool IsInGroup;

		internal bool IsGroupedChart;

		internal Aspose.Cells.Charts.Chart Chart;

		/// <summary>
		/// Set for a shape on a drawing canvas: placed, like a grouped shape, by its parent.
		/// </summary>
		internal bool IsRotatedAnchor;

		/// <summary>
		/// Lines keep their ends unturned when set.
		/// </summary>
		internal bool IgnoreRotation;

		internal string SelectedValue;

		internal Aspose.Cells.Drawing.Shape SourceShape;

		private Workbook workbook;

		private Worksheet worksheet;

		private TextEffectInfo textEffect;

		private LineInfo lineInfo;

		private CustomGeometryData customGeometry;

		private TextOrientation textOrientation = TextOrientation.NoRotation;

		private ArrayList textRuns = new ArrayList();

		private CheckState checkState;

		private ArrayList items = new ArrayList();

		private int selectedIndex = -1;

		private ArrayList selectedItems;

		private bool flipVertical;

		private bool flipHorizontal;

		private int upperLeftColumn;

		private int upperLeftRow;

		internal int Column;

		internal int Row;

		/// <summary>
		/// The cell offsets of a comment box within its cell, in pixels.
		/// </summary>
		internal int Left;

		internal int Top;

		private float offsetX;

		private float offsetY;

		private GraphicsPath outline;

		private RectangleF bounds;

		private bool changed;

		private IGraphicsContext host;

		private bool visible = true;

		private bool justifyLastLine;

		private bool textLocked;

		internal ShapeElement(ShapeKind kind)
		{
			this.kind = kind;
			this.Line = new LineFormat(this);
		}

		internal ShapeKind Type
		{
			get
			{
				return this.kind;
			}
		}

		/// <summary>
		/// The box of the shape itself.
		/// </summary>
		internal RectangleF GetBounds()
		{
			return new RectangleF(this.X, this.Y, this.Width, this.Height);
		}

		/// <summary>
		/// The box inside the text margins.
		/// </summary>
		internal RectangleF GetTextBounds()
		{
			RectangleF box = this.GetBounds();
			float left = (float)this.TextFrame.LeftMargin;
			float top = (float)this.TextFrame.TopMargin;
			float right = (float)this.TextFrame.RightMargin;
			float bottom = (float)this.TextFrame.BottomMargin;
			return new RectangleF(box.X + left, box.Y + top, Math.Max(0f, box.Width - left - right), Math.Max(0f, box.Height - top - bottom));
		}

		/// <summary>
		/// Whether the line ends keep their places when the shape is turned.
		/// </summary>
		internal void SetIgnoreRotation(bool value)
		{
			this.IgnoreRotation = value;
		}

		internal Workbook GetWorkbook()
		{
			return this.workbook;
		}

		internal void SetWorkbook(Workbook value)
		{
			this.workbook = value;
		}

		internal void SetWorksheet(Worksheet value)
		{
			this.worksheet = value;
		}

		internal CustomGeometryData GetCustomGeometry()
		{
			return this.customGeometry;
		}

		internal void SetCustomGeometry(CustomGeometryData value)
		{
			this.customGeometry = value;
		}

		internal void SetUpperLeftColumn(int column)
		{
			this.upperLeftColumn = column;
		}

		internal void SetUpperLeftRow(int row)
		{
			this.upperLeftRow = row;
		}

		internal int GetUpperLeftColumn()
		{
			return this.upperLeftColumn;
		}

		internal void SetCommentColumn(int column)
		{
			this.Column = column;
		}

		internal int GetUpperLeftRow()
		{
			return this.upperLeftRow;
		}

		internal void SetCommentRow(int row)
		{
			this.Row = row;
		}

		internal float GetOffsetX()
		{
			return this.offsetX;
		}

		internal void SetOffsetX(float value)
		{
			this.offsetX = value;
		}

		internal float GetOffsetY()
		{
			return this.offsetY;
		}

		internal void SetOffsetY(float value)
		{
			this.offsetY = value;
		}

		internal PointF GetOffset()
		{
			return new PointF(this.offsetX, this.offsetY);
		}

		internal void SetTextMargins(TextMargins margins)
		{
			this.TextFrame = margins;
		}

		/// <summary>
		/// Keeps the outline the painter drew, for what is laid over it afterwards.
		/// </summary>
		internal void SetOutline(GraphicsPath path)
		{
			this.outline = path;
		}

		internal LineInfo GetLineInfo()
		{
			return this.lineInfo;
		}

		internal void SetLineInfo(LineInfo value)
		{
			this.lineInfo = value;
		}

		internal TextEffectInfo GetTextEffect()
		{
			return this.textEffect;
		}

		internal void SetTextEffect(TextEffectInfo value)
		{
			this.textEffect = value;
		}

		internal TextOrientation GetTextOrientation()
		{
			return this.textOrientation;
		}

		internal void SetTextOrientation(TextOrientation value)
		{
			this.textOrientation = value;
		}

		internal float GetTextRotation()
		{
			return (float)this.TextRotation;
		}

		/// <summary>
		/// Whether the last line of justified or distributed text is spread as well, and whether
		/// the text is locked, as the shape's text gives them.
		/// </summary>
		internal void SetJustifyLastLine(bool value)
		{
			this.justifyLastLine = value;
		}

		internal void SetTextLocked(bool value)
		{
			this.textLocked = value;
		}

		/// <summary>
		/// The text runs (TextRun) of rich text.
		/// </summary>
		internal ArrayList GetTextRuns()
		{
			return this.textRuns;
		}

		internal CheckState GetCheckState()
		{
			return this.checkState;
		}

		internal void SetCheckState(CheckState value)
		{
			this.checkState = value;
		}

		/// <summary>
		/// The item texts of a list or combo box.
		/// </summary>
		internal ArrayList GetItems()
		{
			return this.items;
		}

		/// <summary>
		/// The first item shown: the lowest selected index, or 0.
		/// </summary>
		internal int GetTopIndex()
		{
			if (this.selectedIndex >= 0)
			{
				return this.selectedIndex;
			}
			return 0;
		}

		/// <summary>
		/// The selected indexes (int) of a list box, or null.
		/// </summary>
		internal ArrayList GetSelectedItems()
		{
			return this.selectedItems;
		}

		internal void SetSelectedItems(object value)
		{
			this.selectedItems = null;
			this.selectedIndex = -1;
			if (value is int)
			{
				this.selectedItems = new ArrayList();
				this.selectedItems.Add(value);
			}
			else if (value is ICollection)
			{
				this.selectedItems = new ArrayList((ICollection)value);
			}
			if (this.selectedItems != null)
			{
				foreach (object index in this.selectedItems)
				{
					int item = Convert.ToInt32(index);
					if (this.selectedIndex < 0 || item < this.selectedIndex)
					{
						this.selectedIndex = item;
					}
				}
			}
		}

		internal void SetSelectedValue(string value)
		{
			this.SelectedValue = value;
		}

		internal bool IsFlippedVertically()
		{
			return this.flipVertical;
		}

		internal void SetFlippedVertically(bool value)
		{
			this.flipVertical = value;
		}

		internal bool IsFlippedHorizontally()
		{
			return this.flipHorizontal;
		}

		internal void SetFlippedHorizontally(bool value)
		{
			this.flipHorizontal = value;
		}

		internal bool IsFlipped()
		{
			return this.flipVertical || this.flipHorizontal;
		}

		/// <summary>
		/// The box the image is made for: the shape's box, grown to hold its grouped children.
		/// </summary>
		internal RectangleF GetImageBounds()
		{
			this.ComputeBounds();
			return this.bounds;
		}

		internal RectangleF GetComputedBounds()
		{
			return this.bounds;
		}

		/// <summary>
		/// Works out the bounds. Grouped shapes stand relative to the outermost group, so only
		/// that group moves them.
		/// </summary>
		internal void ComputeBounds()
		{
			this.bounds = this.GetPresetBounds();
			foreach (ShapeElement child in this.Children)
			{
				child.ComputeBounds();
				RectangleF childBounds = child.GetComputedBounds();
				if (!this.IsInGroup)
				{
					childBounds.Offset(this.X, this.Y);
				}
				this.bounds = RectangleF.Union(this.bounds, childBounds);
			}
		}

		/// <summary>
		/// The box of an auto shape whose preset reaches past it: a callout's tip or leader, a
		/// connector's bends, a line's ends and arrowheads, through the ShapeRenderer3 helper that
		/// reads the preset's adjust values (its defaults when there are none). Else the box itself.
		/// </summary>
		private RectangleF GetPresetBounds()
		{
			if (this.IsRotatedAnchor && !this.IsInGroup && this.Rotation % 360 != 0)
			{
				// A turned top-level shape's image covers its turned box, at its place. The helper
				// adds the line weight on every side; the box alone is kept.
				RectangleF turned = ShapeRenderer3.GetRotatedBounds(this);
				turned.Inflate(-this.Line.Weight, -this.Line.Weight);
				return turned;
			}
			if (this.kind != ShapeKind.CellsDrawing && this.kind != ShapeKind.Unknown)
			{
				return this.GetBounds();
			}
			switch (this.AutoShapeType)
			{
			case AutoShapeType.RectangularCallout:
			case AutoShapeType.RoundedRectangularCallout:
				return ShapeRenderer3.GetAdjustedShapeBounds(this, false);
			case AutoShapeType.OvalCallout:
				return ShapeRenderer3.GetDonutBounds(this);
			case AutoShapeType.BorderCallout1:
			case AutoShapeType.AccentCallout1:
			case AutoShapeType.AccentBorderCallout1:
				return ShapeRenderer3.GetTextRectangleBounds(this);
			case AutoShapeType.BorderCallout2:
			case AutoShapeType.Callout2:
			case AutoShapeType.AccentCallout2:
			case AutoShapeType.AccentBorderCallout2:
				return ShapeRenderer3.GetTrapezoidBounds(this);
			case AutoShapeType.Callout3:
			case AutoShapeType.AccentCallout3:
			case AutoShapeType.AccentBorderCallout3:
				return ShapeRenderer3.GetWedgeBounds(this);
			case AutoShapeType.ElbowConnector:
				return ShapeRenderer3.GetArcPresetBounds(this);
			case AutoShapeType.BentConnector4:
				return ShapeRenderer3.GetBlockArcBounds(this);
			case AutoShapeType.Line:
			case AutoShapeType.StraightConnector:
			case AutoShapeType.LineInv:
				return ShapeRenderer3.GetLineArrowBounds(this);
			}
			return this.GetBounds();
		}

		/// <summary>
		/// Whether there is something to draw: a known kind with a box, flat in at most one
		/// direction.
		/// </summary>
		internal bool IsDrawable()
		{
			if (this.kind == ShapeKind.None)
			{
				return false;
			}
			return this.Width > 0f || this.Height > 0f;
		}

		/// <summary>
		/// Pixels from (startColumn, startOffset) to (endColumn, endOffset) on the shape's sheet.
		/// </summary>
		internal float GetColumnWidth(int startColumn, int startOffset, int endColumn, int endOffset)
		{
			int columns = (endColumn > startColumn) ? new App.Layout.CachedColumnWidthProvider(this.worksheet.Cells, endColumn).GetColumnWidthPixel(startColumn, endColumn - 1) : 0;
			return (float)(endOffset - startOffset + columns);
		}

		internal float GetRowHeight(int startRow, int startOffset, int endRow, int endOffset)
		{
			int rows = (endRow > startRow) ? new App.Layout.RowHeightProvider(this.worksheet.Cells, this.worksheet.Cells.Rows).GetRowHeightPixel(startRow, endRow - 1) : 0;
			return (float)(endOffset - startOffset + rows);
		}

		internal bool IsChanged()
		{
			return this.changed;
		}

		internal void SetChanged(bool value)
		{
			this.changed = value;
		}

		public IGraphicsContext Host
		{
			get
			{
				return this.host;
			}
			set
			{
				this.host = value;
			}
		}

		public bool Visible
		{
			get
			{
				return this.visible;
			}
			set
			{
				this.visible = value;
			}
		}

		public int Priority
		{
			get
			{
				return 0;
			}
		}

		/// <summary>
		/// Draws the shape itself through the ShapeRenderer2 painter of its kind: form controls,
		/// ovals, lines and rectangles by their kind, auto shapes by their preset. Groups, charts
		/// and presets without a painter draw nothing themselves.
		/// </summary>
		private void DrawShape()
		{
			IGraphicsContext graphics = this.host;
			switch (this.kind)
			{
			case ShapeKind.Line:
				ShapeRenderer2.RenderConnectorShape(graphics, this);
				return;
			case ShapeKind.Rectangle:
			case ShapeKind.TextBox:
			case ShapeKind.Comment:
				ShapeRenderer2.PaintShapeKind24(graphics, this);
				return;
			case ShapeKind.Oval:
				// The oval's painter draws its box unturned: a turned oval is turned about its
				// centre here, as the other painters turn theirs.
				GraphicsState state = graphics.Save();
				if (this.IsRotatedAnchor && this.Rotation % 360 != 0)
				{
					graphics.TranslateTransform(this.X + this.Width / 2f, this.Y + this.Height / 2f);
					graphics.RotateTransform(this.Rotation);
					graphics.TranslateTransform(-this.X - this.Width / 2f, -this.Y - this.Height / 2f);
				}
				ShapeRenderer2.DrawFilledTextBox(graphics, this);
				graphics.Restore(state);
				return;
			case ShapeKind.Button:
				ShapeRenderer2.DrawButton(graphics, this);
				return;
			case ShapeKind.Picture:
				ShapeRenderer2.DrawPictureShape(graphics, this);
				return;
			case ShapeKind.CheckBox:
			case ShapeKind.RadioButton:
				ShapeRenderer2.DrawCheckBoxControl(graphics, this);
				return;
			case ShapeKind.Label:
				ShapeRenderer2.DrawTextOnly(graphics, this);
				return;
			case ShapeKind.Spinner:
				ShapeRenderer2.DrawSpinButtonControl(graphics, this);
				return;
			case ShapeKind.ScrollBar:
				ShapeRenderer2.DrawScrollBarControl(graphics, this);
				return;
			case ShapeKind.ListBox:
				ShapeRenderer2.DrawListBoxControl(graphics, this);
				return;
			case ShapeKind.GroupBox:
				ShapeRenderer2.DrawCalloutBox(graphics, this);
				return;
			case ShapeKind.ComboBox:
				ShapeRenderer2.DrawComboBoxControl(graphics, this);
				return;
			case ShapeKind.OleObject:
				ShapeRenderer2.DrawOleObjectImage(graphics, this);
				return;
			case ShapeKind.CellsDrawing:
			case ShapeKind.Unknown:
				break;
			default:
				return;
			}
			switch (this.AutoShapeType)
			{
			case AutoShapeType.Rectangle:
				ShapeRenderer2.PaintShapeKind24(graphics, this);
				break;
			case AutoShapeType.RoundedRectangle:
				ShapeRenderer2.PaintShapeKind27(graphics, this);
				break;
			case AutoShapeType.Oval:
				ShapeRenderer2.DrawFilledTextBox(graphics, this);
				break;
			case AutoShapeType.Triangle:
				ShapeRenderer2.PaintShapeKind29(graphics, this);
				break;
			case AutoShapeType.Trapezoid:
				ShapeRenderer2.PaintShapeKind32(graphics, this);
				break;
			case AutoShapeType.Diamond:
				ShapeRenderer2.PaintShapeKind33(graphics, this);
				break;
			case AutoShapeType.Pentagon:
				ShapeRenderer2.PaintShapeKind34(graphics, this);
				break;
			case AutoShapeType.Hexagon:
				ShapeRenderer2.PaintShapeKind35(graphics, this);
				break;
			case AutoShapeType.Arc:
				ShapeRenderer2.PaintShapeKind79(graphics, this);
				break;
			case AutoShapeType.Star5:
				ShapeRenderer2.PaintShapeKind124(graphics, this);
				break;
			case AutoShapeType.RectangularCallout:
				ShapeRenderer2.PaintShapeKind44(graphics, this);
				break;
			case AutoShapeType.RoundedRectangularCallout:
				ShapeRenderer2.PaintShapeKind133(graphics, this);
				break;
			case AutoShapeType.SnipSameSideCornerRectangle:
				ShapeRenderer2.PaintShapeKind37(graphics, this);
				break;
			case AutoShapeType.OvalCallout:
				ShapeRenderer2.PaintShapeKind108(graphics, this);
				break;
			case AutoShapeType.RightBracket:
				ShapeRenderer2.PaintShapeKind165(graphics, this);
				break;
			case AutoShapeType.LeftBrace:
				ShapeRenderer2.PaintShapeKind166(graphics, this);
				break;
			case AutoShapeType.RightBrace:
				ShapeRenderer2.PaintShapeKind167(graphics, this);
				break;
			case AutoShapeType.DoubleBracket:
				ShapeRenderer2.PaintShapeKind169(graphics, this);
				break;
			case AutoShapeType.DoubleBrace:
				ShapeRenderer2.PaintShapeKind170(graphics, this);
				break;
			case AutoShapeType.TextPlainText:
				if (this.textEffect != null)
				{
					ShapeRenderer2.PaintShapeKind23(graphics, this);
				}
				break;
			case AutoShapeType.Line:
			case AutoShapeType.StraightConnector:
				ShapeRenderer2.RenderConnectorShape(graphics, this);
				break;
			case AutoShapeType.NotPrimitive:
				if (this.customGeometry != null)
				{
					ShapeRenderer2.PaintShapeKind168(graphics, this);
				}
				break;
			case AutoShapeType.SmileyFace:
				ShapeRenderer2.PaintShapeKind26(graphics, this);
				break;
			case AutoShapeType.SnipSingleCornerRectangle:
				ShapeRenderer2.PaintShapeKind28(graphics, this);
				break;
			case AutoShapeType.RightTriangle:
				ShapeRenderer2.PaintShapeKind30(graphics, this);
				break;
			case AutoShapeType.Parallelogram:
				ShapeRenderer2.PaintShapeKind31(graphics, this);
				break;
			case AutoShapeType.Octagon:
				ShapeRenderer2.PaintShapeKind36(graphics, this);
				break;
			case AutoShapeType.SnipDiagonalCornerRectangle:
				ShapeRenderer2.PaintShapeKind38(graphics, this);
				break;
			case AutoShapeType.SnipAndRoundSingleCornerRectangle:
				ShapeRenderer2.PaintShapeKind39(graphics, this);
				break;
			case AutoShapeType.RoundSingleCornerRectangle:
				ShapeRenderer2.PaintShapeKind40(graphics, this);
				break;
			case AutoShapeType.RoundSameSideCornerRectangle:
				ShapeRenderer2.PaintShapeKind41(graphics, this);
				break;
			case AutoShapeType.RoundDiagonalCornerRectangle:
				ShapeRenderer2.PaintShapeKind42(graphics, this);
				break;
			case AutoShapeType.Chord:
				ShapeRenderer2.PaintShapeKind46(graphics, this);
				break;
			case AutoShapeType.Corner:
				ShapeRenderer2.PaintShapeKind49(graphics, this);
				break;
			case AutoShapeType.NonIsoscelesTrapezoid:
				ShapeRenderer2.PaintShapeKind51(graphics, this);
				break;
			case AutoShapeType.Cube:
				ShapeRenderer2.PaintShapeKind52(graphics, this);
				break;
			case AutoShapeType.Can:
				ShapeRenderer2.PaintShapeKind53(graphics, this);
				break;
			case AutoShapeType.FlowChartOr:
				ShapeRenderer2.PaintShapeKind54(graphics, this);
				break;
			case AutoShapeType.Plus:
				ShapeRenderer2.PaintShapeKind55(graphics, this);
				break;
			case AutoShapeType.DiagonalStripe:
				ShapeRenderer2.PaintShapeKind56(graphics, this);
				break;
			case AutoShapeType.Frame:
				ShapeRenderer2.PaintShapeKind57(graphics, this);
				break;
			case AutoShapeType.Plaque:
				ShapeRenderer2.PaintShapeKind58(graphics, this);
				break;
			case AutoShapeType.BlockArc:
				ShapeRenderer2.PaintShapeKind59(graphics, this);
				break;
			case AutoShapeType.Heart:
				ShapeRenderer2.PaintShapeKind60(graphics, this);
				break;
			case AutoShapeType.HalfFrame:
				ShapeRenderer2.PaintShapeKind61(graphics, this);
				break;
			case AutoShapeType.ElbowConnector:
				ShapeRenderer2.PaintShapeKind62(graphics, this);
				break;
			case AutoShapeType.BentConnector2:
				ShapeRenderer2.PaintShapeKind63(graphics, this);
				break;
			case AutoShapeType.BentConnector4:
				ShapeRenderer2.PaintShapeKind64(graphics, this);
				break;
			case AutoShapeType.BentConnector5:
				ShapeRenderer2.PaintShapeKind65(graphics, this);
				break;
			case AutoShapeType.MathPlus:
				ShapeRenderer2.PaintShapeKind68(graphics, this);
				break;
			case AutoShapeType.MathMinus:
				ShapeRenderer2.PaintShapeKind69(graphics, this);
				break;
			case AutoShapeType.MathMultiply:
				ShapeRenderer2.PaintShapeKind70(graphics, this);
				break;
			case AutoShapeType.MathEqual:
				ShapeRenderer2.PaintShapeKind71(graphics, this);
				break;
			case AutoShapeType.MathDivide:
				ShapeRenderer2.PaintShapeKind72(graphics, this);
				break;
			case AutoShapeType.Heptagon:
				ShapeRenderer2.PaintShapeKind75(graphics, this);
				break;
			case AutoShapeType.Decagon:
				ShapeRenderer2.PaintShapeKind76(graphics, this);
				break;
			case AutoShapeType.Dodecagon:
				ShapeRenderer2.PaintShapeKind77(graphics, this);
				break;
			case AutoShapeType.Pie:
				ShapeRenderer2.PaintShapeKind78(graphics, this);
				break;
			case AutoShapeType.Teardrop:
				ShapeRenderer2.PaintShapeKind80(graphics, this);
				break;
			case AutoShapeType.LightningBolt:
				ShapeRenderer2.PaintShapeKind82(graphics, this);
				break;
			case AutoShapeType.Bevel:
				ShapeRenderer2.PaintShapeKind83(graphics, this);
				break;
			case AutoShapeType.Donut:
				ShapeRenderer2.PaintShapeKind84(graphics, this);
				break;
			case AutoShapeType.NoSmoking:
				ShapeRenderer2.PaintShapeKind85(graphics, this);
				break;
			case AutoShapeType.FoldedCorner:
				ShapeRenderer2.PaintShapeKind86(graphics, this);
				break;
			case AutoShapeType.FlowChartProcess:
				ShapeRenderer2.PaintShapeKind87(graphics, this);
				break;
			case AutoShapeType.FlowChartPredefinedProcess:
				ShapeRenderer2.PaintShapeKind88(graphics, this);
				break;
			case AutoShapeType.FlowChartInternalStorage:
				ShapeRenderer2.PaintShapeKind89(graphics, this);
				break;
			case AutoShapeType.FlowChartTerminator:
				ShapeRenderer2.PaintShapeKind90(graphics, this);
				break;
			case AutoShapeType.FlowChartManualInput:
				ShapeRenderer2.PaintShapeKind91(graphics, this);
				break;
			case AutoShapeType.FlowChartManualOperation:
				ShapeRenderer2.PaintShapeKind92(graphics, this);
				break;
			case AutoShapeType.FlowChartOffpageConnector:
				ShapeRenderer2.PaintShapeKind93(graphics, this);
				break;
			case AutoShapeType.FlowChartPunchedCard:
				ShapeRenderer2.PaintShapeKind94(graphics, this);
				break;
			case AutoShapeType.FlowChartPunchedTape:
				ShapeRenderer2.PaintShapeKind95(graphics, this);
				break;
			case AutoShapeType.FlowChartSummingJunction:
				ShapeRenderer2.PaintShapeKind96(graphics, this);
				break;
			case AutoShapeType.FlowChartCollate:
				ShapeRenderer2.PaintShapeKind97(graphics, this);
				break;
			case AutoShapeType.FlowChartSort:
				ShapeRenderer2.PaintShapeKind98(graphics, this);
				break;
			case AutoShapeType.FlowChartMerge:
				ShapeRenderer2.PaintShapeKind99(graphics, this);
				break;
			case AutoShapeType.FlowChartOnlineStorage:
				ShapeRenderer2.PaintShapeKind100(graphics, this);
				break;
			case AutoShapeType.FlowChartDelay:
				ShapeRenderer2.PaintShapeKind101(graphics, this);
				break;
			case AutoShapeType.FlowChartMagneticTape:
				ShapeRenderer2.PaintShapeKind102(graphics, this);
				break;
			case AutoShapeType.FlowChartMagneticDisk:
				ShapeRenderer2.PaintShapeKind103(graphics, this);
				break;
			case AutoShapeType.FlowChartMagneticDrum:
				ShapeRenderer2.PaintShapeKind104(graphics, this);
				break;
			case AutoShapeType.FlowChartDisplay:
				ShapeRenderer2.PaintShapeKind105(graphics, this);
				break;
			case AutoShapeType.IrregularSeal1:
				ShapeRenderer2.PaintShapeKind106(graphics, this);
				break;
			case AutoShapeType.IrregularSeal2:
				ShapeRenderer2.PaintShapeKind107(graphics, this);
				break;
			case AutoShapeType.Cloud:
				ShapeRenderer2.PaintShapeKind109(graphics, this);
				break;
			case AutoShapeType.Sun:
				ShapeRenderer2.PaintShapeKind110(graphics, this);
				break;
			case AutoShapeType.Moon:
				ShapeRenderer2.PaintShapeKind111(graphics, this);
				break;
			case AutoShapeType.BentArrow:
				ShapeRenderer2.PaintShapeKind112(graphics, this);
				break;
			case AutoShapeType.UturnArrow:
				ShapeRenderer2.PaintShapeKind113(graphics, this);
				break;
			case AutoShapeType.LeftUpArrow:
				ShapeRenderer2.PaintShapeKind114(graphics, this);
				break;
			case AutoShapeType.BentUpArrow:
				ShapeRenderer2.PaintShapeKind115(graphics, this);
				break;
			case AutoShapeType.LeftRightUpArrow:
				ShapeRenderer2.PaintShapeKind116(graphics, this);
				break;
			case AutoShapeType.StripedRightArrow:
				ShapeRenderer2.PaintShapeKind118(graphics, this);
				break;
			case AutoShapeType.Chevron:
				ShapeRenderer2.PaintShapeKind119(graphics, this);
				break;
			case AutoShapeType.NotchedRightArrow:
				ShapeRenderer2.PaintShapeKind120(graphics, this);
				break;
			case AutoShapeType.UpDownArrow:
				ShapeRenderer2.PaintShapeKind121(graphics, this);
				break;
			case AutoShapeType.LeftRightArrow:
				ShapeRenderer2.PaintShapeKind122(graphics, this);
				break;
			case AutoShapeType.Star4:
				ShapeRenderer2.PaintShapeKind123(graphics, this);
				break;
			case AutoShapeType.Star6:
				ShapeRenderer2.PaintShapeKind125(graphics, this);
				break;
			case AutoShapeType.Star7:
				ShapeRenderer2.PaintShapeKind126(graphics, this);
				break;
			case AutoShapeType.Star8:
				ShapeRenderer2.PaintShapeKind127(graphics, this);
				break;
			case AutoShapeType.Star10:
				ShapeRenderer2.PaintShapeKind128(graphics, this);
				break;
			case AutoShapeType.Star12:
				ShapeRenderer2.PaintShapeKind129(graphics, this);
				break;
			case AutoShapeType.Star16:
				ShapeRenderer2.PaintShapeKind130(graphics, this);
				break;
			case AutoShapeType.Star24:
				ShapeRenderer2.PaintShapeKind131(graphics, this);
				break;
			case AutoShapeType.Star32:
				ShapeRenderer2.PaintShapeKind132(graphics, this);
				break;
			case AutoShapeType.FlowChartDocument:
				ShapeRenderer2.PaintShapeKind134(graphics, this);
				break;
			case AutoShapeType.FlowChartMultidocument:
				ShapeRenderer2.PaintShapeKind135(graphics, this);
				break;
			case AutoShapeType.FlowChartInputOutput:
				ShapeRenderer2.PaintShapeKind136(graphics, this);
				break;
			case AutoShapeType.HomePlate:
				ShapeRenderer2.PaintShapeKind137(graphics, this);
				break;
			case AutoShapeType.MathNotEqual:
				ShapeRenderer2.PaintShapeKind138(graphics, this);
				break;
			case AutoShapeType.BorderCallout1:
				ShapeRenderer2.PaintShapeKind144(graphics, this);
				break;
			case AutoShapeType.BorderCallout2:
				ShapeRenderer2.PaintShapeKind146(graphics, this);
				break;
			case AutoShapeType.Callout2:
				ShapeRenderer2.PaintShapeKind147(graphics, this);
				break;
			case AutoShapeType.Callout3:
				ShapeRenderer2.PaintShapeKind149(graphics, this);
				break;
			case AutoShapeType.AccentBorderCallout1:
				ShapeRenderer2.PaintShapeKind150(graphics, this);
				break;
			case AutoShapeType.AccentCallout1:
				ShapeRenderer2.PaintShapeKind151(graphics, this);
				break;
			case AutoShapeType.AccentBorderCallout2:
				ShapeRenderer2.PaintShapeKind152(graphics, this);
				break;
			case AutoShapeType.AccentCallout2:
				ShapeRenderer2.PaintShapeKind153(graphics, this);
				break;
			case AutoShapeType.AccentBorderCallout3:
				ShapeRenderer2.PaintShapeKind154(graphics, this);
				break;
			case AutoShapeType.AccentCallout3:
				ShapeRenderer2.PaintShapeKind155(graphics, this);
				break;
			case AutoShapeType.VerticalScroll:
				ShapeRenderer2.PaintShapeKind157(graphics, this);
				break;
			case AutoShapeType.HorizontalScroll:
				ShapeRenderer2.PaintShapeKind158(graphics, this);
				break;
			case AutoShapeType.DownRibbon:
				ShapeRenderer2.PaintShapeKind159(graphics, this);
				break;
			case AutoShapeType.UpRibbon:
				ShapeRenderer2.PaintShapeKind160(graphics, this);
				break;
			case AutoShapeType.Wave:
				ShapeRenderer2.PaintShapeKind161(graphics, this);
				break;
			case AutoShapeType.DoubleWave:
				ShapeRenderer2.PaintShapeKind162(graphics, this);
				break;
			case AutoShapeType.CurvedConnector:
				ShapeRenderer2.PaintShapeKind163(graphics, this);
				break;
			case AutoShapeType.CurvedConnector2:
				ShapeRenderer2.PaintShapeKind164(graphics, this);
				break;
			case AutoShapeType.LineInv:
				ShapeRenderer2.PaintShapeKind171(graphics, this);
				break;
			case AutoShapeType.CurvedConnector4:
				ShapeRenderer2.PaintShapeKind172(graphics, this);
				break;
			}
		}

		/// <summary>
		/// Draws the shape on Host, then its grouped children on the same context.
		/// </summary>
		public void Draw()
		{
			this.DrawShape();
			foreach (ShapeElement child in this.Children)
			{
				child.Host = this.host;
				child.Draw();
			}
		}
	}
}
