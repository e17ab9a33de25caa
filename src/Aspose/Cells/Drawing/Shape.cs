using System.Runtime.InteropServices;
using App.Drawing.Placement;

namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// A drawing object on a worksheet: an auto shape, a form control, a picture, a comment box or
	/// a group of them. Its place is kept in pixels from the sheet's upper left corner.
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
		/// Pixels from the sheet's left edge to the shape's left edge.
		/// </summary>
		public int Left
		{
			get
			{
				return this.anchor.Left;
			}
			set
			{
				int width = this.Width;
				this.anchor.SetLeftExact(value);
				this.anchor.SetRightExact(value + width);
			}
		}

		public int Top
		{
			get
			{
				return this.anchor.Top;
			}
			set
			{
				int height = this.Height;
				this.anchor.SetTopExact(value);
				this.anchor.SetBottomExact(value + height);
			}
		}

		public int Width
		{
			get
			{
				return this.anchor.Right - this.anchor.Left;
			}
			set
			{
				this.anchor.SetRightExact(this.anchor.GetLeftExact() + value);
			}
		}

		public int Height
		{
			get
			{
				return this.anchor.Bottom - this.anchor.Top;
			}
			set
			{
				this.anchor.SetBottomExact(this.anchor.GetTopExact() + value);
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
		/// The linked cell on the shape's sheet, or null.
		/// </summary>
		internal Cell method_67()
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
		internal bool method_37()
		{
			return this.group != null;
		}

		internal Shape method_13()
		{
			return this.group;
		}

		internal void method_14(Shape value)
		{
			this.group = value;
		}

		/// <summary>
		/// Places the upper left corner the given pixel offsets from the upper left of a cell,
		/// keeping the size.
		/// </summary>
		internal void SetCellAnchor(int row, int top, int column, int left)
		{
			Cells cells = this.shapes.Worksheet.Cells;
			int x = left;
			for (int i = 0; i < column; i++)
			{
				x += ColumnPixels(cells.GetColumnWidth(i));
			}
			int y = top;
			for (int j = 0; j < row; j++)
			{
				y += cells.GetRowHeightPixel(j);
			}
			this.Left = x;
			this.Top = y;
		}

		/// <summary>
		/// A width in characters is 7 pixels a character plus 5 of padding, at the default font.
		/// </summary>
		private static int ColumnPixels(double width)
		{
			if (width <= 0.0)
			{
				return 0;
			}
			return (int)(width * 7.0 + 5.0);
		}

		/// <summary>
		/// Copies what all drawing objects share: name, preset, place, visibility, text overflow
		/// and linked cell.
		/// </summary>
		internal void Copy(Shape source, CopyOptions copyOptions)
		{
			this.name = source.name;
			this.autoShapeType = source.autoShapeType;
			this.anchor.Copy(source.anchor);
			this.isHidden = source.isHidden;
			this.textVerticalOverflow = source.textVerticalOverflow;
			this.textHorizontalOverflow = source.textHorizontalOverflow;
			this.linkedCell = source.linkedCell;
		}

		private ShapeCollection shapes;

		private MsoDrawingType drawingType;

		private AutoShapeType autoShapeType;

		private string name;

		private ShapeAnchor anchor;

		private Shape group;

		private bool isHidden;

		private string linkedCell;

		private MsoFormatPicture formatPicture = new MsoFormatPicture();

		private TextOverflowType textVerticalOverflow = TextOverflowType.Overflow;

		private TextOverflowType textHorizontalOverflow = TextOverflowType.Overflow;
	}
}
