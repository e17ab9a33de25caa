using System.Collections;
using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// The comments of a worksheet, at most one for each cell, in the order they were added.
	/// </summary>
	[ComVisible(true)]
	public class CommentCollection : CollectionBase
	{
		internal CommentCollection(Worksheet worksheet)
		{
			this.worksheet = worksheet;
		}

		/// <summary>
		/// Adds a comment to the cell and gives its index; a cell that has one keeps it.
		/// </summary>
		public int Add(int row, int column)
		{
			Comment comment = this[row, column];
			if (comment != null)
			{
				return this.InnerList.IndexOf(comment);
			}
			return this.InnerList.Add(new Comment(this.worksheet, row, column));
		}

		/// <summary>
		/// Adds a comment to the cell of the given name, such as "B2".
		/// </summary>
		public int Add(string cellName)
		{
			int row;
			int column;
			CellsHelper.CellNameToIndex(cellName, out row, out column);
			return this.Add(row, column);
		}

		public Comment this[int index]
		{
			get
			{
				return (Comment)this.InnerList[index];
			}
		}

		/// <summary>
		/// The comment of the cell of the given name, or null.
		/// </summary>
		public Comment this[string cellName]
		{
			get
			{
				int row;
				int column;
				CellsHelper.CellNameToIndex(cellName, out row, out column);
				return this[row, column];
			}
		}

		/// <summary>
		/// The comment of the cell, or null.
		/// </summary>
		public Comment this[int row, int column]
		{
			get
			{
				foreach (Comment comment in this.InnerList)
				{
					if (comment.Row == row && comment.Column == column)
					{
						return comment;
					}
				}
				return null;
			}
		}

		private Worksheet worksheet;
	}
}
