using App.Rendering;
using TextDirectionType = Aspose.Cells.TextDirectionType;

namespace ChartRendering.Model
{
	/// <summary>
	/// A text of a chart drawn in its own frame: a title, an axis title or a text box.
	/// </summary>
	internal class TextBoxItem
	{
		private ChartBarFormat frame;

		internal bool IsVisible = true;

		internal string Text = "";

		/// <summary>
		/// The turn of the text in degrees, counter-clockwise; 255 stacks the letters.
		/// </summary>
		internal int Rotation;

		internal TextPlacement TextHorizontalAlignment = TextPlacement.Center;

		internal TextPlacement TextVerticalAlignment = TextPlacement.Center;

		internal TextDirectionType TextDirection;

		/// <summary>
		/// owner is what the text belongs to, such as the axis of an axis title.
		/// </summary>
		internal TextBoxItem(object owner)
		{
			this.frame = new ChartBarFormat(owner);
		}

		internal ChartBarFormat GetFrame()
		{
			return this.frame;
		}
	}
}
