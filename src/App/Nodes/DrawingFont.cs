using System.Drawing;

namespace App.Nodes
{
	/// <summary>
	/// The font of a page's text: the family it is measured in, its size in points and its style.
	/// It is written in the standard Helvetica family, whose metrics are Arial's.
	/// </summary>
	internal class DrawingFont
	{
		/// <summary>
		/// Regular, bold, oblique and bold oblique, indexed by GetFontNumber.
		/// </summary>
		internal static readonly string[] StandardNames = new string[] { "Helvetica", "Helvetica-Bold", "Helvetica-Oblique", "Helvetica-BoldOblique" };

		internal string Name;

		internal float Size;

		internal FontStyle Style;

		internal static DrawingFont Create(string name, float size, FontStyle style)
		{
			DrawingFont font = new DrawingFont();
			font.Name = name;
			font.Size = size;
			font.Style = style;
			return font;
		}

		/// <summary>
		/// The index of the standard font the text is written in.
		/// </summary>
		internal int GetFontNumber()
		{
			return (((this.Style & FontStyle.Bold) != 0) ? 1 : 0) + (((this.Style & FontStyle.Italic) != 0) ? 2 : 0);
		}
	}
}
