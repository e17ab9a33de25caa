using System.Runtime.InteropServices;
using App.Drawing.Placement;
using App.Formatting.Tokens;

namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// A drawing object on a worksheet: an auto shape, a form control, a picture, a comment box or
	/// a group of them. It is anchored by the cells its corners stand in and the pixel offsets
	/// into them.
	/// </summary>
	[ComVisible(true)]
	public class Shape
	{
		internal Shape(ShapeCollection shapes, MsoDrawingType drawingType, ShapeCollection owner) : this(shapes, drawingType, AutoShapeType.NotPrimitive, owner)
		{
		}

		internal Shape(ShapeCollection shapes, MsoDrawingType drawingType, AutoShapeType autoShapeType, ShapeCollection owner)
		{
			this.shapes = shapes;
			this.drawingType = drawingType;
			this.autoShapeType = autoShapeType;
			this.anchor = new ShapeAnchor(new ShapeContainer(this));
		}

		public MsoDrawingType MsoDrawingType
		{
			get
			{
				return this.drawingType;
			}
		}

		public AutoShapeType AutoShapeType
		{
			get
			{
				return this.autoShapeType;
			}
			set
			{
				this.autoShapeType = value;
			}
		}

		/// <summary>
		/// Whether the shape is a group of shapes.
		/// </summary>
		public bool IsGroup
		{
			get
			{
				return this.drawingType == MsoDrawingType.Group;
			}
		}

		/// <summary>
		/// The collection the shape belongs to.
		/// </summary>
		internal ShapeCollection Shapes
		{
			get
			{
				return this.shapes;
			}
		}

		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}

		/// <summary>
		/// The row and column the upper left corner stands in.
		/// </summary>
		public int UpperLeftRow
		{
			get
			{
				return this.upperLeftRow;
			}
			set
			{
				this.SetCellAnchor(value, this.Top, this.upperLeftColumn, this.Left);
			}
		}

		public int UpperLeftColumn
		{
			get
			{
				return this.upperLeftColumn;
			}
			set
			{
				this.SetCellAnchor(this.upperLeftRow, this.Top, value, this.Left);
			}
		}

		/// <summary>
		/// Pixels from the left edge of the upper left cell to the shape's left edge.
		/// </summary>
		public int Left
		{
			get
			{
				return this.anchor.Left;
			}
			set
			{
				this.SetCellAnchor(this.upperLeftRow, this.Top, this.upperLeftColumn, value);
			}
		}

		/// <summary>
		/// Pixels from the top edge of the upper left cell to the shape's top edge.
		/// </summary>
		public int Top
		{
			get
			{
				return this.anchor.Top;
			}
			set
			{
				this.SetCellAnchor(this.upperLeftRow, value, this.upperLeftColumn, this.Left);
			}
		}

		/// <summary>
		/// The row and column the lower right corner stands in, and the pixels from their upper
		/// left edges to the shape's right and bottom edges.
		/// </summary>
		public int LowerRightRow
		{
			get
			{
				return this.lowerRightRow;
			}
		}

		public int LowerRightColumn
		{
			get
			{
				return this.lowerRightColumn;
			}
		}

		public int Right
		{
			get
			{
				return this.anchor.Right;
			}
		}

		public int Bottom
		{
			get
			{
				return this.anchor.Bottom;
			}
		}

		/// <summary>
		/// Pixels from the sheet's left edge to the shape's left edge.
		/// </summary>
		public int LeftToCorner
		{
			get
			{
				return this.ColumnStart(this.upperLeftColumn) + this.Left;
			}
		}

		public int TopToCorner
		{
			get
			{
				return this.RowStart(this.upperLeftRow) + this.Top;
			}
		}

		public int Width
		{
			get
			{
				return this.ColumnStart(this.lowerRightColumn) + this.Right - this.LeftToCorner;
			}
			set
			{
				this.SetLowerRight(this.LeftToCorner + value, this.TopToCorner + this.Height);
			}
		}

		public int Height
		{
			get
			{
				return this.RowStart(this.lowerRightRow) + this.Bottom - this.TopToCorner;
			}
			set
			{
				this.SetLowerRight(this.LeftToCorner + this.Width, this.TopToCorner + value);
			}
		}

		public PlacementType Placement
		{
			get
			{
				return this.anchor.GetPlacementType();
			}
			set
			{
				this.anchor.SetPlacementType(value);
			}
		}

		/// <summary>
		/// The rotation of the shape in degrees, clockwise.
		/// </summary>
		public double RotationAngle
		{
			get
			{
				return this.rotationAngle;
			}
			set
			{
				this.rotationAngle = value;
				this.rotatedAnchor = true;
			}
		}

		/// <summary>
		/// The left of a grouped shape in its group, in 1/4000 of the group's width.
		/// </summary>
		public int LeftInShape
		{
			get
			{
				return this.leftInShape;
			}
			set
			{
				this.leftInShape = value;
			}
		}

		/// <summary>
		/// The top of a grouped shape in its group, in 1/4000 of the group's height.
		/// </summary>
		public int TopInShape
		{
			get
			{
				return this.topInShape;
			}
			set
			{
				this.topInShape = value;
			}
		}

		/// <summary>
		/// The shape's outline.
		/// </summary>
		public MsoLineFormat LineFormat
		{
			get
			{
				return this.lineFormat;
			}
		}

		/// <summary>
		/// The margins around the shape's text.
		/// </summary>
		public MsoTextFrame TextFrame
		{
			get
			{
				return this.textFrame;
			}
		}

		/// <summary>
		/// The shape's fill, made on first use.
		/// </summary>
		public FillFormat Fill
		{
			get
			{
				if (this.fill == null)
				{
					this.fill = new FillFormat(this.GetWorksheets().Workbook);
				}
				return this.fill;
			}
		}

		/// <summary>
		/// The shape's WordArt text, made on first use.
		/// </summary>
		public TextEffectFormat TextEffect
		{
			get
			{
				if (this.textEffect == null)
				{
					this.textEffect = new TextEffectFormat();
				}
				return this.textEffect;
			}
		}

		public bool IsHidden
		{
			get
			{
				return this.isHidden;
			}
			set
			{
				this.isHidden = value;
			}
		}

		/// <summary>
		/// The cell (as "A1") whose value the control shows and sets; null for none.
		/// </summary>
		public string LinkedCell
		{
			get
			{
				return this.linkedCell;
			}
			set
			{
				this.linkedCell = value;
			}
		}

		/// <summary>
		/// The text the shape shows.
		/// </summary>
		public string Text
		{
			get
			{
				return this.GetRichText().Text;
			}
			set
			{
				this.GetRichText().Text = value;
			}
		}

		public MsoFormatPicture FormatPicture
		{
			get
			{
				return this.formatPicture;
			}
		}

		public TextOverflowType TextVerticalOverflow
		{
			get
			{
				return this.textVerticalOverflow;
			}
			set
			{
				this.textVerticalOverflow = value;
			}
		}

		public TextOverflowType TextHorizontalOverflow
		{
			get
			{
				return this.textHorizontalOverflow;
			}
			set
			{
				this.textHorizontalOverflow = value;
			}
		}

		/// <summary>
		/// The shape's stored record: drawing properties and record flags.
		/// </summary>
		internal ShapeRecord GetRecord()
		{
			return this.record;
		}

		/// <summary>
		/// The shape's text, made on first use.
		/// </summary>
		internal RichTextCell GetRichText()
		{
			if (this.richText == null)
			{
				this.richText = new RichTextCell(this);
			}
			return this.richText;
		}

		/// <summary>
		/// Whether the shape's geometry is a custom one, drawn from its own paths.
		/// </summary>
		internal bool HasCustomGeometry()
		{
			return this.geometry != null && this.geometry.IsCustom;
		}

		internal Geometry GetGeometry()
		{
			return this.geometry;
		}

		/// <summary>
		/// The linked cell on the shape's sheet, or null.
		/// </summary>
		internal Cell GetLinkedCell()
		{
			if (this.linkedCell == null || this.linkedCell == "" || this.shapes == null || this.shapes.Worksheet == null)
			{
				return null;
			}
			return this.shapes.Worksheet.Cells[this.linkedCell];
		}

		/// <summary>
		/// Whether the shape is drawn inside a group.
		/// </summary>
		internal bool IsInGroup()
		{
			return this.group != null;
		}

		/// <summary>
		/// The anchor: UpperLeftColumn, Left, UpperLeftRow, Top, LowerRightColumn, Right,
		/// LowerRightRow, Bottom, Width, Height.
		/// </summary>
		internal double[] GetPlacementValues()
		{
			return new double[] { this.UpperLeftColumn, this.Left, this.UpperLeftRow, this.Top, this.LowerRightColumn, this.Right, this.LowerRightRow, this.Bottom, this.Width, this.Height };
		}

		internal Shape GetGroup()
		{
			return this.group;
		}

		internal void SetGroup(Shape value)
		{
			this.group = value;
		}

		/// <summary>
		/// Places the upper left corner the given pixel offsets from the upper left of a cell,
		/// keeping the size.
		/// </summary>
		internal void SetCellAnchor(int row, int top, int column, int left)
		{
			int width = this.Width;
			int height = this.Height;
			this.upperLeftRow = row;
			this.upperLeftColumn = column;
			this.anchor.SetLeftExact(left);
			this.anchor.SetTopExact(top);
			this.SetLowerRight(this.LeftToCorner + width, this.TopToCorner + height);
		}

		/// <summary>
		/// Puts the lower right corner at the given pixels from the sheet's upper left corner:
		/// in the cell that holds them, at the offsets left over; a corner on a cell's right or
		/// lower edge stays in that cell.
		/// </summary>
		private void SetLowerRight(int x, int y)
		{
			int[] position = new int[] { 0, 0, x };
			new App.Layout.CachedColumnWidthProvider(this.GetWorksheet().Cells, 16384).SetColumnWidths(position);
			int[] rowPosition = new int[] { 0, 0, y };
			new App.Layout.RowHeightProvider(this.GetWorksheet().Cells, this.GetWorksheet().Cells.Rows).ApplyRowHeights(rowPosition);
			this.lowerRightColumn = position[0];
			this.lowerRightRow = rowPosition[0];
			this.anchor.SetRightExact(position[1]);
			this.anchor.SetBottomExact(rowPosition[1]);
		}

		/// <summary>
		/// The worksheet the shape is on.
		/// </summary>
		internal Worksheet GetWorksheet()
		{
			return this.shapes.Worksheet;
		}

		/// <summary>
		/// The worksheets of the shape's workbook.
		/// </summary>
		internal WorksheetCollection GetWorksheets()
		{
			return this.shapes.Worksheet.GetWorksheets();
		}

		/// <summary>
		/// The shape's place in the drawing order of its worksheet: its index in the worksheet's
		/// shape collection, -1 when it is not there (a grouped child).
		/// </summary>
		public int ZOrderPosition
		{
			get
			{
				return ((System.Collections.IList)this.shapes).IndexOf(this);
			}
		}

		/// <summary>
		/// The shape's box turned by the angle: left, top, width and height in pixels. Near a
		/// quarter turn (45..135 or 225..315 degrees) width and height swap; the left and top stay.
		/// </summary>
		internal int[] GetRotatedBounds(double angle)
		{
			angle %= 360.0;
			if (angle < 0.0)
			{
				angle += 360.0;
			}
			if ((angle >= 45.0 && angle < 135.0) || (angle >= 225.0 && angle < 315.0))
			{
				return new int[] { this.Left, this.Top, this.Height, this.Width };
			}
			return new int[] { this.Left, this.Top, this.Width, this.Height };
		}

		/// <summary>
		/// The drawing properties of the shape's legacy drawing record, read by property id.
		/// </summary>
		internal Snapshots.ShapeProperties GetShapeProperties()
		{
			return new Snapshots.ShapeProperties(this, this.record.GetProperties());
		}

		/// <summary>
		/// The theme style an auto shape, line, arc or freeform refers to, chosen by its preset;
		/// null for other kinds.
		/// </summary>
		internal Snapshots.LineStyleSet Style
		{
			get
			{
				switch (this.drawingType)
				{
				case MsoDrawingType.Rectangle:
				case MsoDrawingType.Oval:
				case MsoDrawingType.Line:
				case MsoDrawingType.Arc:
				case MsoDrawingType.Polygon:
				case MsoDrawingType.CellsDrawing:
					return new Snapshots.LineStyleSet(this.autoShapeType);
				}
				return null;
			}
		}

		/// <summary>
		/// Whether the shape changed since it was last drawn; the exporter hands it to the drawn
		/// element and clears it. Nothing sets it yet.
		/// </summary>
		internal bool isChanged;

		/// <summary>
		/// The byte length of the shape's drawing records. The group sums it over its children;
		/// nothing in the build sets it yet, so it stays 0.
		/// </summary>
		internal int Length;

		/// <summary>
		/// The name of the shape this one is drawn as: when set, the image exporter draws the shape
		/// of that name (see ShapeLinkResolver) in its place. Nothing in the build sets it yet.
		/// </summary>
		internal string drawnAsShapeName;

		/// <summary>
		/// Whether the shape is placed as a grouped shape is: it keeps its unturned size, turns about
		/// its own centre, and its image covers the box turned by its rotation. Set with
		/// RotationAngle.
		/// </summary>
		internal bool IsRotatedAnchor()
		{
			return this.rotatedAnchor;
		}

		/// <summary>
		/// Whether the line ends keep their places when the shape is turned (the render model's
		/// IgnoreRotation). Nothing in the build sets it yet.
		/// </summary>
		internal bool IgnoresRotation()
		{
			return this.ignoreRotation;
		}

		/// <summary>
		/// The DrawingML outline of a shape drawn from its own geometry, made on first use.
		/// </summary>
		internal Snapshots.LineFormatData GetLineFormatData()
		{
			if (this.lineFormatData == null)
			{
				this.lineFormatData = new Snapshots.LineFormatData();
			}
			return this.lineFormatData;
		}

		/// <summary>
		/// The cells a list or combo box takes its items from (as "A1:A3" or "Sheet2!$A$1:$A$3"),
		/// kept as formula tokens in inputRangeTokens; null for none.
		/// </summary>
		public string InputRange
		{
			get
			{
				if (this.inputRangeTokens == null)
				{
					return null;
				}
				return this.GetWorksheets().Formula.GetFormula(this.inputRangeTokens, 0, 0).Substring(1);
			}
			set
			{
				this.inputRangeTokens = value == null || value.Trim() == "" ? null : this.GetWorksheets().Formula.Parse(this.GetWorksheet().Index, 0, 0, value, 0);
			}
		}

		/// <summary>
		/// The tokens of InputRange.
		/// </summary>
		internal byte[] inputRangeTokens;

		/// <summary>
		/// The block of cells InputRange names, on the shape's sheet unless it names another;
		/// null when it names none.
		/// </summary>
		internal Range GetInputRange()
		{
			string text = this.InputRange;
			if (text == null)
			{
				return null;
			}
			Worksheet sheet = this.GetWorksheet();
			int bang = text.LastIndexOf('!');
			if (bang >= 0)
			{
				sheet = this.GetWorksheets()[text.Substring(0, bang).Trim('\'')];
				text = text.Substring(bang + 1);
			}
			object area = CellArea.TryParseRange(text, false);
			if (sheet == null || area == null)
			{
				return null;
			}
			return new Range(sheet, (CellArea)area);
		}

		/// <summary>
		/// Draws the shape to the stream as an image of its size, in the options' image format.
		/// </summary>
		public void ToImage(System.IO.Stream stream, Aspose.Cells.Rendering.ImageOrPrintOptions options)
		{
			if (this.IsLegacyDrawing())
			{
				App.ShapeImaging.ShapeImaging2.ToImage(stream, options, this);
				return;
			}
			ShapeExport.ShapeRenderer.ToImage(stream, options, this);
		}

		/// <summary>
		/// Draws the shape to an image file, in the options' image format.
		/// </summary>
		public void ToImage(string imageFile, Aspose.Cells.Rendering.ImageOrPrintOptions options)
		{
			using (System.IO.FileStream stream = new System.IO.FileStream(imageFile, System.IO.FileMode.Create))
			{
				this.ToImage(stream, options);
			}
		}

		/// <summary>
		/// Draws the shape on a new bitmap of its size; null when there is nothing to draw.
		/// </summary>
		public System.Drawing.Bitmap ToImage(Aspose.Cells.Rendering.ImageOrPrintOptions options)
		{
			if (this.IsLegacyDrawing())
			{
				return App.ShapeImaging.ShapeImaging2.ToImage(options, this);
			}
			return ShapeExport.ShapeRenderer.ToImage(options, this);
		}

		/// <summary>
		/// The box the shape's image covers, in pixels, from the upper left of its cell.
		/// </summary>
		public System.Drawing.RectangleF Calculate()
		{
			if (this.IsLegacyDrawing())
			{
				return App.ShapeImaging.ShapeImaging2.Calculate(this);
			}
			return ShapeExport.ShapeRenderer.Calculate(this);
		}

		/// <summary>
		/// Whether the legacy drawing family draws the shape: a freeform polygon or an arc, which
		/// only it maps, a right arrow, left bracket or curved connector 5, which only it paints, or a
		/// shape whose legacy drawing record carries its adjust values (property ids 327 to 335),
		/// which only it reads.
		/// </summary>
		internal bool IsLegacyDrawing()
		{
			return this.drawingType == MsoDrawingType.Polygon || this.drawingType == MsoDrawingType.Arc || this.GetShapeProperties().CountProperties() > 0
				|| this.autoShapeType == AutoShapeType.RightArrow || this.autoShapeType == AutoShapeType.LeftBracket
				|| this.autoShapeType == AutoShapeType.CurvedConnector5;
		}

		private bool rotatedAnchor;

		private bool ignoreRotation;

		private Snapshots.LineFormatData lineFormatData;

		private int ColumnStart(int column)
		{
			return (column > 0) ? new App.Layout.CachedColumnWidthProvider(this.GetWorksheet().Cells, column).GetColumnWidthPixel(0, column - 1) : 0;
		}

		private int RowStart(int row)
		{
			return (row > 0) ? new App.Layout.RowHeightProvider(this.GetWorksheet().Cells, this.GetWorksheet().Cells.Rows).GetRowHeightPixel(0, row - 1) : 0;
		}

		/// <summary>
		/// Copies what all drawing objects share: name, preset, place, visibility, text and its
		/// overflow, and linked cell.
		/// </summary>
		internal void Copy(Shape source, CopyOptions copyOptions)
		{
			this.name = source.name;
			this.autoShapeType = source.autoShapeType;
			this.anchor.Copy(source.anchor);
			this.upperLeftRow = source.upperLeftRow;
			this.upperLeftColumn = source.upperLeftColumn;
			this.lowerRightRow = source.lowerRightRow;
			this.lowerRightColumn = source.lowerRightColumn;
			this.isHidden = source.isHidden;
			this.RotationAngle = source.rotationAngle;
			this.lineFormat.Copy(source.lineFormat);
			this.textFrame.Copy(source.textFrame);
			if (source.richText != null)
			{
				this.GetRichText().Copy(source.richText);
			}
			this.textVerticalOverflow = source.textVerticalOverflow;
			this.textHorizontalOverflow = source.textHorizontalOverflow;
			this.linkedCell = source.linkedCell;
		}

		internal RichTextCell richText;

		/// <summary>
		/// The preset's adjust guides or the custom paths; null for a plain shape.
		/// </summary>
		internal Geometry geometry;

		private ShapeCollection shapes;

		private MsoDrawingType drawingType;

		private AutoShapeType autoShapeType;

		private string name;


		private ShapeAnchor anchor;

		private ShapeRecord record = new ShapeRecord();

		private int upperLeftRow;

		private int upperLeftColumn;

		private int lowerRightRow;

		private int lowerRightColumn;

		private Shape group;

		private bool isHidden;

		private double rotationAngle;

		private MsoLineFormat lineFormat = new MsoLineFormat();

		private MsoTextFrame textFrame = new MsoTextFrame();

		private FillFormat fill;

		private TextEffectFormat textEffect;

		private int leftInShape;

		private int topInShape;

		private string linkedCell;

		private MsoFormatPicture formatPicture = new MsoFormatPicture();

		private TextOverflowType textVerticalOverflow = TextOverflowType.Overflow;

		private TextOverflowType textHorizontalOverflow = TextOverflowType.Overflow;

		private App.Shapes.GeometryValues adjustValues;

		/// <summary>
		/// The adjust values of the shape's preset geometry, in the order the preset reads them.
		/// </summary>
		internal App.Shapes.GeometryValues GetAdjustValues()
		{
			if (this.adjustValues == null)
			{
				this.adjustValues = new App.Shapes.GeometryValues();
			}
			return this.adjustValues;
		}
	}
}
