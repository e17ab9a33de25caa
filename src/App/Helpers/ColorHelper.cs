using System.Drawing;

namespace App.Helpers
{
	/// <summary>
	/// Reads the channels of a colour and tells whether a colour is set or fully opaque.
	/// </summary>
	internal class ColorHelper
	{
		private ColorHelper()
		{
		}

		internal static int GetRed(Color color)
		{
			return color.R;
		}

		internal static int GetGreen(Color color)
		{
			return color.G;
		}

		internal static int GetBlue(Color color)
		{
			return color.B;
		}

		/// <summary>
		/// True for Color.Empty, the colour of something that was never given one.
		/// </summary>
		internal static bool IsEmpty(Color color)
		{
			return color.IsEmpty;
		}

		internal static bool IsOpaque(Color color)
		{
			return color.A == 255;
		}
	}
}
