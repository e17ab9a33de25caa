using System.Drawing;
using Aspose.Cells;
using FontData;

namespace App.Nodes
{
	/// <summary>
	/// A piece of text on a page in one font and colour; Location is the top-left corner of its
	/// line in points.
	/// </summary>
	internal class TextElement : Node
	{
		internal DrawingFont Font;

		internal Color Color;

		internal PointF Location;

		internal string Text;

		internal bool IsSuperscript;

		internal bool IsSubscript;

		internal FontUnderlineType underline;

		internal TextElement(DrawingFont font, Color color, PointF location, string text, bool isSuperscript, bool isSubscript)
		{
			this.Font = font;
			this.Color = color;
			this.Location = location;
			this.Text = text;
			this.IsSuperscript = isSuperscript;
			this.IsSubscript = isSubscript;
		}

		/// <summary>
		/// The size in points of the text in its own font.
		/// </summary>
		internal SizeF Size
		{
			get
			{
				return FallbackFontInfo.MeasureString(this.Font.Name, this.Font.Size, this.Text, this.Font.Style);
			}
		}

		/// <summary>
		/// The text in the standard font it is written in: its width in points from the fallback
		/// metrics (Helvetica's widths are Arial's), and the font size as its height.
		/// </summary>
		internal virtual SizeF MeasureText()
		{
			FallbackFontInfo metrics = SimFontLoader.GetInstance();
			float units = 0f;
			foreach (char c in this.Text)
			{
				units += metrics.GetAdvanceWidth(c);
			}
			return new SizeF(units * this.Font.Size / metrics.UnitsPerEm, this.Font.Size);
		}

		public override void Visit(NodeVisitor visitor)
		{
			visitor.VisitText(this);
		}
	}
}
