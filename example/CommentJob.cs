using System;
using Aspose.Cells;

namespace Example
{
	public static class CommentJob
	{
		/// <summary>
		/// Adds a comment with the text "note" to B2 and prints where it is found and its text.
		/// </summary>
		public static void Run(string outputFolder)
		{
			Workbook workbook = new Workbook();
			CommentCollection comments = workbook.Worksheets[0].Comments;
			comments[comments.Add("B2")].Note = "note";
			Comment comment = comments["B2"];
			Console.WriteLine("Comment: " + CellsHelper.CellIndexToName(comment.Row, comment.Column) + " = \"" + comment.Note
				+ "\"; box at row " + comment.CommentShape.UpperLeftRow + ", column " + comment.CommentShape.UpperLeftColumn);
		}
	}
}
