namespace App.Layout
{
	/// <summary>
	/// Row height units for pixel mode: stored heights are twips (1440 per inch), pixels are
	/// taken at 96 dpi times scale, and the "unit" results (ToPoints) stay in pixels.
	/// </summary>
	internal class PixelRowHeightUnits : IRowHeightUnits
	{
		private double scale;

		internal PixelRowHeightUnits(double scale)
		{
			this.scale = scale;
		}

		public void SetScale(double scale)
		{
			this.scale = scale;
		}

		/// <summary>
		/// Twips to pixels: 15 twips make a pixel at 96 dpi, so 300 twips give 20.
		/// </summary>
		public int ToPixels(int value)
		{
			return (int)(value * this.scale / 15.0);
		}

		public int ToUnits(int value)
		{
			return (int)(value * 15.0 / this.scale);
		}

		public double ToPoints(int value)
		{
			return value;
		}

		public double ToInches(int value)
		{
			return value / (96.0 * this.scale);
		}

		public int ToTwips(int value)
		{
			return (int)(value * 15.0 / this.scale);
		}
	}
}
