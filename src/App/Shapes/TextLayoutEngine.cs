using System.Collections;
using System.Drawing;
using Aspose.Cells;

namespace App.Shapes
{
	/// <summary>
	/// Turns the formatted runs of a text (FontSetting) into text runs (TextRun) that TextLayout
	/// lays out; a run that never had its own font takes the font the engine is made with.
	/// </summary>
	internal class TextLayoutEngine
	{
		internal TextLayoutEngine(Aspose.Cells.Font font)
		{
			this.font = font;
		}

		/// <summary>
		/// Adds one text run to items for each run of characters, cut from text.
		/// </summary>
		internal void AddTextRuns(ArrayList characters, string text, ArrayList items)
		{
			foreach (FontSetting setting in characters)
			{
				Aspose.Cells.Font runFont = setting.GetCachedFont() ?? this.font;
				string runText = text.Substring(setting.StartIndex, setting.Length);
				items.Add(new TextRun(runText, ShapeExport.ShapeRenderer.ConvertToGdiFont(runFont), Color.FromArgb(255, runFont.Color), TextRunKind.Text));
			}
		}

		private Aspose.Cells.Font font;
	}
}
