using System;
using System.Collections;
using System.IO;
using System.Text;
using Aspose.Cells;
using Aspose.Cells.Drawing;
using BiffRecords;
using PivotTableWriting;
using Xunit;

namespace Cells.Tests
{
	public class CommentTests
	{
		[Fact]
		public void CommentOnB2IsFoundByNameAndByRowAndColumn()
		{
			Workbook workbook = new Workbook();
			CommentCollection comments = workbook.Worksheets[0].Comments;
			int index = comments.Add("B2");
			comments[index].Note = "note";
			Comment comment = comments["B2"];
			Assert.Equal("note", comment.Note);
			Assert.Equal(1, comment.Row);
			Assert.Equal(1, comment.Column);
			Assert.Same(comment, comments[1, 1]);
			Assert.Null(comments["C3"]);
		}

		[Fact]
		public void CellKeepsItsOneComment()
		{
			CommentCollection comments = new Workbook().Worksheets[0].Comments;
			int index = comments.Add(1, 1);
			Assert.Equal(index, comments.Add("B2"));
			Assert.Single(comments);
		}

		[Fact]
		public void CopiedCommentShapeTakesTheTextAndKeepsItsCell()
		{
			CommentCollection comments = new Workbook().Worksheets[0].Comments;
			Comment source = comments[comments.Add("B2")];
			source.Note = "note";
			Comment target = comments[comments.Add("C3")];
			target.CommentShape.Copy(source.CommentShape, new CopyOptions());
			Assert.Equal("note", target.Note);
			Assert.Equal(2, target.Row);
			Assert.Equal(2, target.Column);
			Assert.Same(target, target.CommentShape.Comment);
		}

		[Fact]
		public void NoteRecordHoldsIndexAndCell()
		{
			CommentCollection comments = new Workbook().Worksheets[0].Comments;
			Comment comment = comments[comments.Add("B3")];
			MemoryStream stream = new MemoryStream();
			new NoteRecord(7, comment).WriteTo(stream);
			byte[] bytes = stream.ToArray();
			int at = bytes.Length - 36;
			Assert.Equal(7, BitConverter.ToInt32(bytes, at));
			Assert.Equal(2, BitConverter.ToInt32(bytes, at + 4));
			Assert.Equal(2, BitConverter.ToInt32(bytes, at + 8));
			Assert.Equal(1, BitConverter.ToInt32(bytes, at + 12));
			Assert.Equal(1, BitConverter.ToInt32(bytes, at + 16));
		}

		[Fact]
		public void CommentTextRunsReadFromRecordTakeTheirFonts()
		{
			Workbook workbook = new Workbook();
			Comment comment = workbook.Worksheets[0].Comments[workbook.Worksheets[0].Comments.Add("B2")];
			Font bold = new Font(workbook.Worksheets, null, false);
			bold.IsBold = true;
			Hashtable fontMap = new Hashtable();
			fontMap[0] = 0;
			fontMap[1] = workbook.Worksheets.AddFont(bold);
			// Flag 1 (runs follow), the text "note", two runs: from 0 in font 0, from 1 in font 1.
			MemoryStream data = new MemoryStream();
			data.WriteByte(1);
			data.Write(BitConverter.GetBytes(4), 0, 4);
			data.Write(Encoding.Unicode.GetBytes("note"), 0, 8);
			data.Write(BitConverter.GetBytes(2), 0, 4);
			data.Write(new byte[] { 0, 0, 0, 0, 1, 0, 1, 0 }, 0, 8);
			RecordHelpers.ApplyRichTextRuns(workbook.Worksheets, fontMap, comment.GetRichText(), data.ToArray(), 0);
			Assert.Equal("note", comment.Note);
			ArrayList runs = comment.GetRichText().GetCharacters();
			Assert.Equal(2, runs.Count);
			FontSetting first = (FontSetting)runs[0];
			FontSetting second = (FontSetting)runs[1];
			Assert.Equal(0, first.StartIndex);
			Assert.Equal(1, first.Length);
			Assert.False(first.Font.IsBold);
			Assert.Equal(1, second.StartIndex);
			Assert.Equal(3, second.Length);
			Assert.True(second.Font.IsBold);
		}
	}
}
