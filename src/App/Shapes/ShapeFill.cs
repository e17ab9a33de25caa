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
		internal bool IsNoFill()
		{
			return this.noFill;
		}

		internal void SetNoFill(bool value)
		{
			this.noFill = value;
		}

		internal Color GetColor()
		{
			return this.color;
		}

		internal void SetColor(Color value)
		{
			this.color = value;
		}

		/// <summary>
		/// Attaches the gradient, texture or hatch settings; null means a solid colour.
		/// </summary>
		internal void AttachFillSettings(FillSettings value)
		{
			this.attached = value;
		}

		/// <summary>
		/// Whether the fill is a gradient, texture or hatch rather than one colour.
		/// </summary>
		internal bool IsNonSolid()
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
