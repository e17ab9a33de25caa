using System.Drawing;

namespace App.Shapes
{
	/// <summary>
	/// How the text of a shape is laid out: reading order, alignments, orientation, and whether
	/// lines are distributed or justified across the width.
	/// </summary>
	internal class TextBodyProperties
	{
		internal TextDirection TextDirection;

		internal StringAlignment TextHorizontalAlignment;

		internal StringAlignment TextVerticalAlignment;

		internal void SetTextOrientation(TextOrientation value)
		{
			this.Orientation = value;
		}

		internal void SetDistributed(bool value)
		{
			this.Distributed = value;
		}

		internal void SetJustified(bool value)
		{
			this.Justified = value;
		}

		internal TextOrientation Orientation;

		internal bool Distributed;

		internal bool Justified;
	}
}
