/*
 * Wraps one text run as a layout element whose size is measured once, in the constructor, and
 * stored in the base fields. Render later adds a colored TextElement for the run at the given
 * point. Measuring and rendering build the font from the run's settings through the same helper. A
 * run that is exactly a newline gets its text cleared and its width set to zero, so it keeps a
 * line height but Render emits nothing for it.
 */
using App.Records;
using App.Nodes;
using FontData;
using System;
using System.Drawing;

namespace ArabicShaping
{
	internal class TextRunElement : TextElementBase
	{
		private TextRun textRun;

		private NodeVisitor visitor;

		public TextRunElement(TextRun run, NodeVisitor nodeVisitor)
		{
			this.visitor = nodeVisitor;
			this.textRun = run;
			SizeF size;
			if (this.textRun.Text == "\n")
			{
				this.textRun.Text = "I";
				size = this.MeasureText(this.textRun);
				this.textRun.Text = "";
				size.Width = 0f;
			}
			else
			{
				size = this.MeasureText(run);
			}
			// Height goes into float_0 and width into float_1.
			this.float_0 = size.Height;
			this.float_1 = size.Width;
		}

		public override void Render(ref ElementList elements, PointF location)
		{
			float x = location.X;
			float y = location.Y;
			this.AddTextElement(ref elements, this.textRun, new PointF(x, y));
		}

		private SizeF MeasureText(TextRun run)
		{
			DrawingFont drawingFont = this.CreateFont(run);
			TextElement textElement = new TextElement(drawingFont, Color.Black, new PointF(0f, 0f), run.Text, run.Font.IsSuperscript, run.Font.IsSubscript);
			// Height never depends on the run's text: it is 0.75 times the measured height of "|",
			// so 20 becomes 15. Width comes from MeasureText when the visitor is a
			// DocumentContext, otherwise from the element's Size.
			SizeF size = (!(this.visitor is DocumentContext)) ? new SizeF(textElement.Size.Width, FallbackFontInfo.MeasureString(drawingFont.Name, drawingFont.Size, "|", drawingFont.Style).Height * 0.75f) : new SizeF(textElement.MeasureText().Width, FallbackFontInfo.MeasureString(drawingFont.Name, drawingFont.Size, "|", drawingFont.Style).Height * 0.75f);
			return size;
		}

		private void AddTextElement(ref ElementList elements, TextRun run, PointF location)
		{
			DrawingFont drawingFont = this.CreateFont(run);
			if (run.Text.Length > 0)
			{
				// Alpha is forced to 255, so the run's color is always drawn opaque.
				Color color = Color.FromArgb(255, run.Font.Color.R, run.Font.Color.G, run.Font.Color.B);
				// This writes back into the shared run, replacing each carriage return with a
				// space.
				run.Text = run.Text.Replace('\r', ' ');
				TextElement textElement = new TextElement(drawingFont, color, new PointF(location.X, location.Y), run.Text, run.Font.IsSuperscript, run.Font.IsSubscript);
				textElement.underline = run.Font.Underline;
				elements.Add(textElement);
			}
		}

		private DrawingFont CreateFont(TextRun run)
		{
			// Sizes below 1 are raised to 1, so 0.5 becomes 1.
			float single = (float)Math.Max(1.0, (double)run.Font.DoubleSize);
			FontStyle fontStyle = (run.Font.IsBold ? FontStyle.Bold : FontStyle.Regular) | (run.Font.IsItalic ? FontStyle.Italic : FontStyle.Regular) | (run.Font.IsStrikeout ? FontStyle.Strikeout : FontStyle.Regular) | (run.Font.Underline != 0 ? FontStyle.Underline : FontStyle.Regular);
			return DrawingFont.Create(run.Font.Name, single, fontStyle);
		}
	}
}
