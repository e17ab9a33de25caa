using System.Drawing;

namespace App.DrawingSurfaces
{
	/// <summary>
	/// Measures text and regions with the Graphics a renderer draws on, so measures follow that
	/// Graphics' transform, unit and scale. The Graphics stays the renderer's.
	/// </summary>
	internal class GraphicsCanvas : ITextMeasurer
	{
		private Graphics graphics;

		internal GraphicsCanvas(Graphics graphics)
		{
			this.graphics = graphics;
		}

		public RectangleF GetBounds(Region region)
		{
			return region.GetBounds(this.graphics);
		}

		public float GetHeight(Font font)
		{
			return font.GetHeight(this.graphics);
		}

		public bool IsEmpty(Region region)
		{
			return region.IsEmpty(this.graphics);
		}

		public SizeF MeasureString(string text, Font font)
		{
			return this.graphics.MeasureString(text, font);
		}

		public SizeF MeasureString(string text, Font font, SizeF layoutArea)
		{
			return this.graphics.MeasureString(text, font, layoutArea);
		}

		public SizeF MeasureString(string text, Font font, PointF origin, StringFormat format)
		{
			return this.graphics.MeasureString(text, font, origin, format);
		}

		public SizeF MeasureString(string text, Font font, SizeF layoutArea, StringFormat format)
		{
			return this.graphics.MeasureString(text, font, layoutArea, format);
		}

		public SizeF MeasureString(string text, Font font, int width, StringFormat format)
		{
			return this.graphics.MeasureString(text, font, width, format);
		}

		public void Dispose()
		{
		}
	}
}
