using System.Drawing;

namespace App.Shapes
{
	/// <summary>
	/// The fill of a ShapeElement: none, a solid colour, or the gradient, texture or hatch that
	/// FillFormat holds.
	/// </summary>
	internal class ShapeFill
	{
		/// <summary>
		/// Whether the shape is left unfilled.
		/// </summary>
		internal bool method_0()
		{
			return this.noFill;
		}

		internal void method_1(bool value)
		{
			this.noFill = value;
		}

		internal Color method_2()
		{
			return this.color;
		}

		internal void method_3(Color value)
		{
			this.color = value;
		}

		/// <summary>
		/// Attaches the gradient, texture or hatch settings; null means a solid colour.
		/// </summary>
		internal void method_4(FillSettings value)
		{
			this.attached = value;
		}

		/// <summary>
		/// Whether the fill is a gradient, texture or hatch rather than one colour.
		/// </summary>
		internal bool method_5()
		{
			return this.attached != null;
		}

		internal bool HasFillFormat()
		{
			return this.attached != null;
		}

		/// <summary>
		/// The settings a non-solid fill is loaded into; they paint only once attached.
		/// </summary>
		internal FillSettings FillFormat
		{
			get
			{
				if (this.attached != null)
				{
					return this.attached;
				}
				return this.fillSettings;
			}
		}

		private bool noFill;

		private Color color = Color.White;

		private FillSettings fillSettings = new FillSettings(null);

		private FillSettings attached;
	}
}
