using System;
using System.Drawing;

namespace App.DrawingSurfaces
{
	/// <summary>
	/// Measures text and regions for a drawing surface.
	/// </summary>
	internal interface ITextMeasurer : IDisposable
	{
		RectangleF GetBounds(Region region);

		float GetHeight(Font font);

		bool IsEmpty(Region region);

		SizeF MeasureString(string text, Font font);

		SizeF MeasureString(string text, Font font, SizeF layoutArea);

		SizeF MeasureString(string text, Font font, PointF origin, StringFormat format);

		SizeF MeasureString(string text, Font font, SizeF layoutArea, StringFormat format);

		SizeF MeasureString(string text, Font font, int width, StringFormat format);
	}
}
