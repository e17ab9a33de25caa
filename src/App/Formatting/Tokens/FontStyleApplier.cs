using Aspose.Cells;

namespace App.Formatting.Tokens
{
	/// <summary>
	/// Applies the font settings of a style that a StyleFlag selects to another font.
	/// </summary>
	internal class FontStyleApplier
	{
		internal static void ApplyStyle(Style style, Font font, StyleFlag flag)
		{
			if (flag.All)
			{
				font.Copy(style.Font);
			}
		}
	}
}
