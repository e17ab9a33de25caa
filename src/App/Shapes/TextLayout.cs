using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using Aspose.Cells.Drawing;
using App.DrawingSurfaces;

using Font = System.Drawing.Font;

namespace App.Shapes
{
	/// <summary>
	/// Lays text runs (TextRun) out in a box: words flow into lines that fit the width, lines are
	/// aligned as the properties say, and the block is placed top, centre or bottom. Draw turns
	/// the block about the box centre.
	/// </summary>
	internal class TextLayout
	{
		internal TextLayout(RectangleF bounds, TextBodyProperties properties, ArrayList runs, Font font)
		{
			this.bounds = bounds;
			this.properties = properties;
			this.runs = runs;
			this.font = font;
		}

		internal TextOverflowType TextVerticalOverflow = TextOverflowType.Overflow;

		/// <summary>
		/// Draws the laid-out text turned by angle degrees about the centre of the box. Unless the
		/// text may overflow, lines below the box are left out.
		/// </summary>
		internal void Draw(IGraphicsContext graphics, int angle)
		{
			ArrayList lines = this.BuildLines(graphics);
			float blockHeight = 0f;
			foreach (Line line in lines)
			{
				blockHeight += line.Height;
			}
			float y = this.bounds.Y;
			if (this.properties.TextVerticalAlignment == StringAlignment.Center)
			{
				y += (this.bounds.Height - blockHeight) / 2f;
			}
			else if (this.properties.TextVerticalAlignment == StringAlignment.Far)
			{
				y += this.bounds.Height - blockHeight;
			}
			GraphicsState state = graphics.Save();
			if (angle != 0)
			{
				PointF center = new PointF(this.bounds.X + this.bounds.Width / 2f, this.bounds.Y + this.bounds.Height / 2f);
				graphics.TranslateTransform(center.X, center.Y);
				graphics.RotateTransform((float)angle);
				graphics.TranslateTransform(-center.X, -center.Y);
			}
			StringFormat format = new StringFormat(StringFormat.GenericTypographic);
			format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
			for (int i = 0; i < lines.Count; i++)
			{
				Line line = (Line)lines[i];
				if (this.TextVerticalOverflow != TextOverflowType.Overflow && y + line.Height > this.bounds.Bottom + 0.5f && i > 0)
				{
					break;
				}
				float x = this.bounds.X;
				float gap = 0f;
				bool spread = (this.properties.Distributed || (this.properties.Justified && i < lines.Count - 1)) && line.Pieces.Count > 1;
				if (spread)
				{
					gap = (this.bounds.Width - line.Width) / (float)(line.Pieces.Count - 1);
				}
				else if (this.properties.TextHorizontalAlignment == StringAlignment.Center)
				{
					x += (this.bounds.Width - line.Width) / 2f;
				}
				else if (this.properties.TextHorizontalAlignment == StringAlignment.Far)
				{
					x += this.bounds.Width - line.Width;
				}
				foreach (Piece piece in line.Pieces)
				{
					graphics.DrawFormattedString(piece.Text, piece.Font, new SolidBrush(piece.Color), new RectangleF(x, y + line.Ascent - piece.Ascent, piece.Width + 1f, line.Height), format);
					x += piece.Width + gap;
				}
				y += line.Height;
			}
			graphics.Restore(state);
		}

		/// <summary>
		/// The box the laid-out text covers, from the top left of the bounds: as wide as its
		/// widest line and as tall as its lines together.
		/// </summary>
		internal RectangleF Calculate(IGraphicsContext graphics)
		{
			float width = 0f;
			float height = 0f;
			foreach (Line line in this.BuildLines(graphics))
			{
				width = Math.Max(width, line.Width);
				height += line.Height;
			}
			return new RectangleF(this.bounds.X, this.bounds.Y, width, height);
		}

		/// <summary>
		/// Splits the runs into words and fills lines up to the box width; a newline ends a line,
		/// and a word wider than the box stands alone on its line.
		/// </summary>
		private ArrayList BuildLines(IGraphicsContext graphics)
		{
			StringFormat format = new StringFormat(StringFormat.GenericTypographic);
			format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
			ArrayList lines = new ArrayList();
			Line current = new Line();
			foreach (TextRun run in this.runs)
			{
				Font runFont = run.Font ?? this.font;
				string text = (run.Text ?? "").Replace("\r\n", "\n");
				int start = 0;
				while (start < text.Length)
				{
					if (text[start] == '\n')
					{
						current.Finish(runFont);
						lines.Add(current);
						current = new Line();
						start++;
						continue;
					}
					int end = start;
					while (end < text.Length && text[end] != '\n' && text[end] != ' ')
					{
						end++;
					}
					while (end < text.Length && text[end] == ' ')
					{
						end++;
					}
					string word = text.Substring(start, end - start);
					SizeF size = graphics.MeasureStringInArea(word, runFont, new SizeF(100000f, 100000f), format);
					if (current.Pieces.Count > 0 && current.Width + size.Width - TrailingSpace(word, runFont, graphics, format) > this.bounds.Width)
					{
						current.Finish(runFont);
						lines.Add(current);
						current = new Line();
					}
					Piece piece = new Piece();
					piece.Text = word;
					piece.Font = runFont;
					piece.Color = run.Color;
					piece.Width = size.Width;
					piece.Ascent = Ascent(runFont);
					current.Add(piece, runFont.GetHeight());
					start = end;
				}
			}
			current.Finish(this.font);
			lines.Add(current);
			return lines;
		}

		private static float TrailingSpace(string word, Font font, IGraphicsContext graphics, StringFormat format)
		{
			string trimmed = word.TrimEnd(' ');
			if (trimmed.Length == word.Length)
			{
				return 0f;
			}
			return graphics.MeasureStringInArea(word, font, new SizeF(100000f, 100000f), format).Width - graphics.MeasureStringInArea(trimmed, font, new SizeF(100000f, 100000f), format).Width;
		}

		private static float Ascent(Font font)
		{
			FontFamily family = font.FontFamily;
			return font.GetHeight() * (float)family.GetCellAscent(font.Style) / (float)family.GetLineSpacing(font.Style);
		}

		private RectangleF bounds;

		private TextBodyProperties properties;

		private ArrayList runs;

		private Font font;

		/// <summary>
		/// One laid-out line: its pieces, width, height and the ascent its baseline sits at.
		/// </summary>
		private class Line
		{
			internal void Add(Piece piece, float height)
			{
				this.Pieces.Add(piece);
				this.Width += piece.Width;
				this.Height = Math.Max(this.Height, height);
				this.Ascent = Math.Max(this.Ascent, piece.Ascent);
			}

			/// <summary>
			/// An empty line takes the height of the font it stands in.
			/// </summary>
			internal void Finish(Font font)
			{
				if (this.Pieces.Count == 0)
				{
					this.Height = font.GetHeight();
					this.Ascent = TextLayout.Ascent(font);
				}
			}

			internal ArrayList Pieces = new ArrayList();

			internal float Width;

			internal float Height;

			internal float Ascent;
		}

		/// <summary>
		/// A word (with its trailing spaces) in one font and colour.
		/// </summary>
		private class Piece
		{
			internal string Text;

			internal Font Font;

			internal Color Color;

			internal float Width;

			internal float Ascent;
		}
	}
}
