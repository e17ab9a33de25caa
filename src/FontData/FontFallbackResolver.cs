using System.Drawing;

namespace FontData
{
	/// <summary>
	/// Finds the metrics to measure a font by when the font itself cannot be had: the built-in
	/// metrics of Arial (regular), which the library carries as a resource.
	/// </summary>
	internal class FontFallbackResolver
	{
		/// <summary>
		/// The fallback metrics for a font name and style. Every name and style falls back to the
		/// one built-in face, whose Style tells the style measured.
		/// </summary>
		internal static FallbackFontInfo GetFallbackFont(string fontName, FontStyle style, bool flag)
		{
			return SimFontLoader.GetInstance();
		}
	}
}
