using System;
using System.Runtime.InteropServices;
using App.Formatting.Tokens;
using Aspose.Cells.Drawing;

namespace Aspose.Cells
{
	/// <summary>
	/// A note on one cell of a worksheet. Its text is the text of its comment shape, the box
	/// that shows it beside the cell.
	/// </summary>
	[ComVisible(true)]
	public class Comment
	{
		internal Comment(Worksheet worksheet, int row, int column)
		{
			this.row = row;
			this.column = column;
			this.commentShape = new CommentShape(worksheet.Shapes, this);
			// The box stands right of the cell, from the row above it, 144 by 79 pixels.
			this.commentShape.SetCellAnchor(Math.Max(row - 1, 0), 0, column + 1, 0);
			this.commentShape.Width = 144;
			this.commentShape.Height = 79;
		}

		/// <summary>
		/// The row of the cell the comment belongs to.
		/// </summary>
		public int Row
		{
			get
			{
				return this.row;
			}
		}

		/// <summary>
		/// The column of the cell the comment belongs to.
		/// </summary>
		public int Column
		{
			get
			{
				return this.column;
			}
		}

		/// <summary>
		/// The text of the comment.
		/// </summary>
		public string Note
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

		/// <summary>
		/// The box that shows the comment.
		/// </summary>
		public CommentShape CommentShape
		{
			get
			{
				return this.commentShape;
			}
		}

		/// <summary>
		/// The run of characters start..start+length-1 of the comment's text, as one FontSetting
		/// whose font can be changed.
		/// </summary>
		public FontSetting Characters(int startIndex, int length)
		{
			return this.GetRichText().Characters(startIndex, length);
		}

		/// <summary>
		/// The text of the comment with its font and runs, held by the comment shape.
		/// </summary>
		internal RichTextCell GetRichText()
		{
			return this.commentShape.GetRichText();
		}

		/// <summary>
		/// Takes the text of another comment; the cell stays.
		/// </summary>
		internal void Copy(Comment source)
		{
			this.GetRichText().Copy(source.GetRichText());
		}

		private int row;

		private int column;

		private CommentShape commentShape;
	}
}
