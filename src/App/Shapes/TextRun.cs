using System.Drawing;

namespace App.Shapes
{
	/// <summary>
	/// A piece of shape text in one font and colour.
	/// </summary>
	internal class TextRun
	{
		internal TextRun(string text, Font font, Color color, TextRunKind kind)
		{
			this.Text = text;
			this.Font = font;
			this.Color = color;
			this.Kind = kind;
		}

		internal string Text;

		internal Font Font;

		internal Color Color;

		internal TextRunKind Kind;
	}
}
