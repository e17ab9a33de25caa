/*
 * Draws and measures chart text items (text boxes and labels) on an IGraphicsContext. The draw
 * methods apply the frame offset, fill and outline the frame's drawBounds, and then pass the text
 * to DrawRotatedText. DrawRotatedText chooses plain, quarter-turn, stacked or free-angle drawing.
 * ArrangeLabelItem measures a label through TextMetrics and records the size in its frame's
 * layoutBounds, while MeasureTextBoxItem only returns a size.
 */
using System.Drawing;
using App.Helpers;
using App.Rendering;
using App.DrawingSurfaces;
using ChartRendering.Helpers;
using ChartRendering.Model;

namespace ChartRendering
{
	internal struct TextDrawing
	{
		public static void DrawTextBoxItem(Chart2 chart, TextBoxItem textBox)
		{
			// Axis-owned text boxes are skipped when the plot area is hidden, before visibility is
			// checked or the offset is applied.
			if (textBox.GetFrame().GetOwner() is ChartAxis && chart.GetPlotArea().IsHidden())
			{
				return;
			}
			ChartBarFormat format = textBox.GetFrame();
			// An invisible text box returns here, so ApplyOffset is never run for it.
			if (!textBox.IsVisible)
			{
				return;
			}
			IGraphicsContext graphics = chart.GetGraphics();
			// ApplyOffset runs before drawBounds is read, so the fill, border and text all use the
			// bounds it leaves.
			textBox.GetFrame().ApplyOffset();
			Rectangle bounds = textBox.GetFrame().drawBounds;
			using (Brush brush = BrushFactory.CreateBrush(textBox.GetFrame().GetFill(), GraphicsPathHelper.ToRectangleF(bounds)))
			{
				graphics.FillRectInt(brush, bounds);
			}
			if (textBox.GetFrame().GetLine().IsVisible)
			{
				graphics.DrawRectInt(PenFactory.CreatePen(textBox.GetFrame().GetLine()), bounds);
			}
			System.Drawing.Text.TextRenderingHint previousHint = chart.GetGraphics().TextRenderingHint;
			// Anti-aliasing is forced only when neither the chart area nor the text box has a
			// fill. previousHint keeps the prior setting so it can be put back after drawing.
			if (chart.GetChartArea().GetFill().IsNoFill() && textBox.GetFrame().GetFill().IsNoFill() && chart.GetGraphics().TextRenderingHint != System.Drawing.Text.TextRenderingHint.AntiAlias)
			{
				chart.GetGraphics().TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
			}
			TextDrawing.DrawRotatedText(chart.GetGraphics(), format.drawBounds, textBox.Text, textBox.Rotation, format.Font, format.FontColor, textBox.TextHorizontalAlignment, textBox.TextVerticalAlignment, textBox.TextDirection);
			// The hint is restored only under the same no-fill test and only if it actually
			// changed.
			if (chart.GetChartArea().GetFill().IsNoFill() && format.GetFill().IsNoFill() && chart.GetGraphics().TextRenderingHint != previousHint)
			{
				chart.GetGraphics().TextRenderingHint = previousHint;
			}
		}

		public static void DrawLabelItem(Chart2 chart, LabelItem label)
		{
			// An empty or hidden label draws nothing at all, not even its frame.
			if (label.GetTextLength() != 0 && label.IsVisible())
			{
				IGraphicsContext graphics = chart.GetGraphics();
				ChartBarFormat format = label.GetFrame();
				format.ApplyOffset();
				Rectangle bounds = format.drawBounds;
				using (Brush brush = BrushFactory.CreateBrush(format.GetFill(), GraphicsPathHelper.ToRectangleF(bounds)))
				{
					graphics.FillRectInt(brush, bounds);
				}
				if (format.GetLine().IsVisible)
				{
					graphics.DrawRectInt(PenFactory.CreatePen(format.GetLine()), bounds);
				}
				TextDrawing.DrawRotatedText(chart.GetGraphics(), format.drawBounds, label.GetText(), label.Rotation, format.Font, format.FontColor, label.TextHorizontalAlignment, label.TextVerticalAlignment, label.TextDirection);
			}
		}

		public static Size ArrangeLabelItem(Chart2 chart, LabelItem label, SizeF maxSize, Rectangle area)
		{
			ChartBarFormat format = label.GetFrame();
			Size size = new Size(0, 0);
			if (label.GetTextLength() != 0 && label.IsVisible())
			{
				size = TextMetrics.MeasureText(chart.GetGraphics(), label.GetText(), label.Rotation, format.Font, maxSize, label.TextHorizontalAlignment, label.TextVerticalAlignment);
				// The area size is stored only for non-empty, visible labels; otherwise the
				// frame's area values are left as they were.
				format.SetAreaWidth(area.Width);
				format.SetAreaHeight(area.Height);
			}
			// A hidden or empty label still writes its size, 0x0, into layoutBounds.
			format.layoutBounds.Size = size;
			return size;
		}

		public static Size MeasureTextBoxItem(IGraphicsContext graphics, TextBoxItem textBox, SizeF maxSize)
		{
			// Unlike ArrangeLabelItem, this ignores visibility and text length and writes nothing
			// into the frame.
			return TextMetrics.MeasureText(graphics, textBox.Text, textBox.Rotation, textBox.GetFrame().Font, maxSize, textBox.TextHorizontalAlignment, textBox.TextVerticalAlignment);
		}

		public static void DrawRotatedText(IGraphicsContext graphics, Rectangle rectangle, string text, int rotation, Font font, Color color, TextPlacement horizontalAlignment, TextPlacement verticalAlignment, Aspose.Cells.TextDirectionType textDirection)
		{
			StringFormat stringFormat = new StringFormat();
			stringFormat.Alignment = TextMetrics.ToStringAlignment(horizontalAlignment);
			stringFormat.LineAlignment = TextMetrics.ToStringAlignment(verticalAlignment);
			// The sign is dropped here, so -90 also takes the 90 case. The turn itself still uses
			// the signed rotation, and 255 selects stacked text drawn by TextMetrics.DrawStackedText.
			switch ((int)System.Math.Abs(rotation))
			{
			case 0:
				graphics.DrawFormattedStringInt(text, font, new SolidBrush(color), rectangle, stringFormat);
				return;
			case 90:
				// The origin moves to the rectangle's centre, using integer halves, and the width
				// and height are swapped so the text lays out along the turned box. For example,
				// 100x40 at (10,20) gives centre (60,40) and rectangle (-20,-50,40,100).
				graphics.TranslateTransform(rectangle.Left + rectangle.Width / 2, rectangle.Top + rectangle.Height / 2);
				graphics.RotateTransform(-rotation);
				rectangle = new Rectangle(-rectangle.Height / 2, -rectangle.Width / 2, rectangle.Height, rectangle.Width);
				graphics.DrawFormattedStringInt(text, font, new SolidBrush(color), rectangle, stringFormat);
				graphics.ResetTransform();
				return;
			case 255:
				TextMetrics.DrawStackedText(graphics, text, font, color, rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height, textDirection);
				return;
			}
			// For other angles, the text is measured without wrapping and limited to the
			// rectangle's diagonal. A 30x40 box, for example, allows 50 units.
			double diagonal = System.Math.Sqrt(System.Math.Pow((double)rectangle.Width, 2.0) + System.Math.Pow((double)rectangle.Height, 2.0));
			stringFormat.FormatFlags = StringFormatFlags.NoWrap;
			SizeF textSize = graphics.MeasureString(text, font, (int)diagonal, stringFormat);
			graphics.TranslateTransform(rectangle.Left + rectangle.Width / 2, rectangle.Top + rectangle.Height / 2);
			graphics.RotateTransform(-rotation);
			// The measured text box is centred on the rotated origin, so the rectangle only sets
			// the centre point and the width limit.
			RectangleF textRectangle = new RectangleF(-textSize.Width / 2f, -textSize.Height / 2f, textSize.Width, textSize.Height);
			graphics.DrawFormattedString(text, font, new SolidBrush(color), textRectangle, stringFormat);
			graphics.ResetTransform();
		}
	}
}
