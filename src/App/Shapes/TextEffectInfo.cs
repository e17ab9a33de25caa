namespace App.Shapes
{
	/// <summary>
	/// The WordArt text of a text-effect shape: text, font, alignment and preset shape.
	/// </summary>
	internal class TextEffectInfo
	{
		internal string Text;

		internal string FontName = "Arial";

		internal double FontSize = 36.0;

		internal bool FontItalic;

		internal bool FontBold;

		internal bool RotatedChars;

		internal TextEffectPreset PresetShape;

		internal void SetAlignment(TextEffectAlignment value)
		{
			this.alignment = value;
		}

		private TextEffectAlignment alignment;
	}
}
