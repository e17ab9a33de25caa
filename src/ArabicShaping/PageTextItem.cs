namespace ArabicShaping
{
	/// <summary>
	/// A piece of text placed on a page: its top-left corner and size in pixels, and its font.
	/// </summary>
	internal class PageTextItem
	{
		internal PageTextItem(string text, Aspose.Cells.Font font, float x, float y, float width, float height)
		{
			this.Text = text;
			this.Font = font;
			this.X = x;
			this.Y = y;
			this.Width = width;
			this.Height = height;
		}

		internal string Text;

		internal Aspose.Cells.Font Font;

		internal float X;

		internal float Y;

		internal float Width;

		internal float Height;
	}
}
