using System;
using System.Collections;
using System.Drawing;
using Aspose.Cells.Charts;
using Aspose.Cells.Drawing;
using App.DrawingSurfaces;
using App.Shapes;

using Font = System.Drawing.Font;

namespace Shapes
{
	/// <summary>
	/// What the legacy drawing shapes need of a worksheet shape: kind, box, rotation, flips,
	/// fill, line, text, adjust values, paths and control state. As the drawing of an image
	/// renderer it makes the ShapeBase for its kind and draws it, then its grouped children.
	/// </summary>
	internal class ShapeInfo : ISparklineItem
	{
		private ShapeKind kind;

		internal float X;

		internal float Y;

		internal float Width;

		internal float Height;

		internal int Rotation;

		/// <summary>
		/// 1 no flip, 2 flipped vertically, 3 both, 4 flipped horizontally.
		/// </summary>
		internal int FlipMode = 1;

		internal AutoShapeType AutoShapeType;

		internal ShapeFill Fill = new ShapeFill();

		internal LineFormat Line = new LineFormat(null);

		internal ShapePropertyList adjustValues = new ShapePropertyList();

		internal string Text;

		internal Font Font;

		internal Color FontColor = Color.Black;

		internal TextAlignment TextHorizontalAlignment;

		internal TextAlignment TextVerticalAlignment;

		internal TextMargins TextFrame;

		internal PointF StartPoint;

		internal PointF EndPoint;

		internal int CurrentValue;

		internal int Min;

		internal int Max;

		/// <summary>
		/// The group this shape is drawn in, its grouped children (ShapeInfo), and whether it is
		/// one of them.
		/// </summary>
		internal ShapeInfo parent;

		internal ArrayList Children = new ArrayList();

		internal bool IsInGroup;

		/// <summary>
		/// Set for a chart in a group; Chart is the chart.
		/// </summary>
		internal bool IsGroupedChart;

		internal Chart Chart;

		internal bool IsRotatedAnchor;

		internal Shape SourceShape;

		private TextEffectInfo textEffect;

		private LineInfo lineInfo;

		private PathCollectionInfo paths;

		private TextOrientation textOrientation;

		private ArrayList textRuns = new ArrayList();

		private CheckState checkState;

		private ArrayList items = new ArrayList();

		private object selectedItems;

		private string selectedValue;

		private bool flipVertical;

		private bool flipHorizontal;

		private int upperLeftColumn;

		private int upperLeftRow;

		private int commentColumn;

		private int commentRow;

		private bool changed;

		private RectangleF bounds;

		private IGraphicsContext host;

		private bool visible = true;

		/// <summary>
		/// The fill stays off until the shape's own fill is read.
		/// </summary>
		internal ShapeInfo(ShapeKind kind)
		{
			this.kind = kind;
			this.Fill.SetNoFill(true);
		}

		internal ShapeKind Type
		{
			get
			{
				return this.kind;
			}
		}

		internal RectangleF GetBounds()
		{
			return new RectangleF(this.X, this.Y, this.Width, this.Height);
		}

		internal TextEffectInfo GetTextEffect()
		{
			return this.textEffect;
		}

		internal void SetTextEffect(TextEffectInfo value)
		{
			this.textEffect = value;
		}

		internal LineInfo GetLineInfo()
		{
			return this.lineInfo;
		}

		internal void SetLineInfo(LineInfo value)
		{
			this.lineInfo = value;
		}

		internal PathCollectionInfo GetPaths()
		{
			return this.paths;
		}

		internal void SetPaths(PathCollectionInfo value)
		{
			this.paths = value;
		}

		internal void SetTextMargins(TextMargins margins)
		{
			this.TextFrame = margins;
		}

		internal TextOrientation GetTextOrientation()
		{
			return this.textOrientation;
		}

		internal void SetTextOrientation(TextOrientation value)
		{
			this.textOrientation = value;
		}

		/// <summary>
		/// The text runs (TextRun) of rich text.
		/// </summary>
		internal ArrayList GetTextRuns()
		{
			return this.textRuns;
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

		internal void SetSelectedItems(object value)
		{
			this.selectedItems = value;
		}

		internal void SetSelectedValue(string value)
		{
			this.selectedValue = value;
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

		/// <summary>
		/// Works out the bounds: the shape's box, grown to hold its grouped children. Grouped
		/// shapes stand relative to the outermost group, so only that group moves them.
		/// </summary>
		internal void ComputeBounds()
		{
			this.bounds = this.GetBounds();
			foreach (ShapeInfo child in this.Children)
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

		internal void SetUpperLeftColumn(int column)
		{
			this.upperLeftColumn = column;
		}

		internal void SetUpperLeftRow(int row)
		{
			this.upperLeftRow = row;
		}

		internal void SetCommentColumn(int column)
		{
			this.commentColumn = column;
		}

		internal void SetCommentRow(int row)
		{
			this.commentRow = row;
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

		internal RectangleF GetComputedBounds()
		{
			return this.bounds;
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
		/// Draws the shape on Host, then its grouped children on the same context.
		/// </summary>
		public void Draw()
		{
			ShapeBase shape = ShapeFactory.Create(this.host, this);
			if (shape != null)
			{
				shape.Draw();
			}
			foreach (ShapeInfo child in this.Children)
			{
				child.Host = this.host;
				child.Draw();
			}
		}
	}
}
