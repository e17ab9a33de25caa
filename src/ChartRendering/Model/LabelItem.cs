using App.Rendering;
using TextDirectionType = Aspose.Cells.TextDirectionType;

namespace ChartRendering.Model
{
	/// <summary>
	/// A label a chart lays out and draws in its frame, such as a display unit label.
	/// </summary>
	internal class LabelItem
	{
		private ChartBarFormat frame;

		internal string text = "";

		internal bool isVisible = true;

		internal int Rotation;

		internal TextPlacement TextHorizontalAlignment = TextPlacement.Center;

		internal TextPlacement TextVerticalAlignment = TextPlacement.Center;

		internal TextDirectionType TextDirection;

		internal LabelItem(object owner)
		{
			this.frame = new ChartBarFormat(owner);
		}

		/// <summary>
		/// The length of the text; a label without text is neither laid out nor drawn.
		/// </summary>
		internal int GetTextLength()
		{
			return this.text == null ? 0 : this.text.Length;
		}

		internal string GetText()
		{
			return this.text;
		}

		internal bool IsVisible()
		{
			return this.isVisible;
		}

		internal ChartBarFormat GetFrame()
		{
			return this.frame;
		}
	}
}
