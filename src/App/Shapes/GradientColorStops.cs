using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace App.Shapes
{
	/// <summary>
	/// The colour stops of a render-side gradient: colours at positions from 0 to 100, kept in
	/// ascending position order.
	/// </summary>
	internal class GradientColorStops
	{
		internal void Add(Color color, float position)
		{
			int index = 0;
			while (index < this.positions.Count && (float)this.positions[index] <= position)
			{
				index++;
			}
			this.colors.Insert(index, color);
			this.positions.Insert(index, position);
		}

		internal int Count
		{
			get
			{
				return this.colors.Count;
			}
		}

		/// <summary>
		/// The stops as a colour blend from 0 to 1, each colour scaled by brightness; the ends are
		/// padded with the first and last colour.
		/// </summary>
		internal ColorBlend CreateBlend(float brightness, bool reverse)
		{
			int count = this.colors.Count;
			ArrayList blendColors = new ArrayList();
			ArrayList blendPositions = new ArrayList();
			for (int i = 0; i < count; i++)
			{
				int index = reverse ? (count - 1 - i) : i;
				float position = (float)this.positions[index] / 100f;
				if (reverse)
				{
					position = 1f - position;
				}
				if (position < 0f)
				{
					position = 0f;
				}
				if (position > 1f)
				{
					position = 1f;
				}
				if (blendPositions.Count == 0 && position > 0f)
				{
					blendColors.Add(Scale((Color)this.colors[index], brightness));
					blendPositions.Add(0f);
				}
				blendColors.Add(Scale((Color)this.colors[index], brightness));
				blendPositions.Add(position);
			}
			if ((float)blendPositions[blendPositions.Count - 1] < 1f)
			{
				blendColors.Add(blendColors[blendColors.Count - 1]);
				blendPositions.Add(1f);
			}
			ColorBlend blend = new ColorBlend(blendColors.Count);
			blend.Colors = (Color[])blendColors.ToArray(typeof(Color));
			blend.Positions = (float[])blendPositions.ToArray(typeof(float));
			return blend;
		}

		internal Color GetColor(int index)
		{
			return (Color)this.colors[index];
		}

		internal static Color Scale(Color color, float brightness)
		{
			return Color.FromArgb((int)color.A, Clamp((float)color.R * brightness), Clamp((float)color.G * brightness), Clamp((float)color.B * brightness));
		}

		private static int Clamp(float value)
		{
			if (value < 0f)
			{
				return 0;
			}
			if (value > 255f)
			{
				return 255;
			}
			return (int)value;
		}

		private ArrayList colors = new ArrayList();

		private ArrayList positions = new ArrayList();
	}
}
