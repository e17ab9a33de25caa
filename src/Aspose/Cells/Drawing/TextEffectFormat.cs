using System.Runtime.InteropServices;
using App.Shapes;

namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// WordArt text: the text, its font, whether the letters are turned, the preset shape it
	/// follows and its alignment.
	/// </summary>
	[ComVisible(true)]
	public class TextEffectFormat
	{
		private string text;

		private string fontName = "Arial";

		private int fontSize = 36;

		private bool fontItalic;

		private bool fontBold;

		private bool rotatedChars;

		private MsoPresetTextEffectShape presetShape = MsoPresetTextEffectShape.PlainText;

		/// <summary>
		/// The stored alignment; const_1, the one the exporter also falls back to, until set.
		/// </summary>
		private TextEffectKind alignment = TextEffectKind.const_1;

		public string Text
		{
			get
			{
				return this.text;
			}
			set
			{
				this.text = value;
			}
		}

		public string FontName
		{
			get
			{
				return this.fontName;
			}
			set
			{
				this.fontName = value;
			}
		}

		public int FontSize
		{
			get
			{
				return this.fontSize;
			}
			set
			{
				this.fontSize = value;
			}
		}

		public bool FontItalic
		{
			get
			{
				return this.fontItalic;
			}
			set
			{
				this.fontItalic = value;
			}
		}

		public bool FontBold
		{
			get
			{
				return this.fontBold;
			}
			set
			{
				this.fontBold = value;
			}
		}

		public bool RotatedChars
		{
			get
			{
				return this.rotatedChars;
			}
			set
			{
				this.rotatedChars = value;
			}
		}

		public MsoPresetTextEffectShape PresetShape
		{
			get
			{
				return this.presetShape;
			}
			set
			{
				this.presetShape = value;
			}
		}

		internal TextEffectKind GetAlignment()
		{
			return this.alignment;
		}
	}
}
