using System;
using System.Collections;
using System.Drawing;

namespace Aspose.Cells
{
	/// <summary>
	/// The workbook's 64 indexed colours, each kept as a 0x00BBGGRR int as the palette record
	/// stores it. Indexes 0 to 7 are the fixed EGA colours, 8 to 63 the default palette.
	/// </summary>
	internal class Palette
	{
		private static readonly int[] DefaultColors = new int[]
		{
			0x000000, 0xFFFFFF, 0xFF0000, 0x00FF00, 0x0000FF, 0xFFFF00, 0xFF00FF, 0x00FFFF,
			0x000000, 0xFFFFFF, 0xFF0000, 0x00FF00, 0x0000FF, 0xFFFF00, 0xFF00FF, 0x00FFFF,
			0x800000, 0x008000, 0x000080, 0x808000, 0x800080, 0x008080, 0xC0C0C0, 0x808080,
			0x9999FF, 0x993366, 0xFFFFCC, 0xCCFFFF, 0x660066, 0xFF8080, 0x0066CC, 0xCCCCFF,
			0x000080, 0xFF00FF, 0xFFFF00, 0x00FFFF, 0x800080, 0x800000, 0x008080, 0x0000FF,
			0x00CCFF, 0xCCFFFF, 0xCCFFCC, 0xFFFF99, 0x99CCFF, 0xFF99CC, 0xCC99FF, 0xFFCC99,
			0x3366FF, 0x33CCCC, 0x99CC00, 0xFFCC00, 0xFF9900, 0xFF6600, 0x666699, 0x969696,
			0x003366, 0x339966, 0x003300, 0x333300, 0x993300, 0x993366, 0x333399, 0x333333
		};

		private SortedList colors = new SortedList();

		internal Palette()
		{
			for (int i = 0; i < DefaultColors.Length; i++)
			{
				this.colors[i] = ToBgr(DefaultColors[i]);
			}
		}

		/// <summary>
		/// Index to 0x00BBGGRR colour.
		/// </summary>
		internal SortedList GetColors()
		{
			return this.colors;
		}

		internal Color GetColor(int index)
		{
			int bgr = (int)this.colors[index];
			return Color.FromArgb(bgr & 255, (bgr >> 8) & 255, (bgr >> 16) & 255);
		}

		/// <summary>
		/// The index whose colour lies closest to bgr (squared distance over the three
		/// channels); on a tie the upper range 8..63 wins over 0..7, as in exact lookups.
		/// </summary>
		internal int GetNearestIndex(int bgr)
		{
			int best = 8;
			long bestDistance = long.MaxValue;
			for (int n = 0; n < 64; n++)
			{
				int i = (n + 8) % 64;
				int entry = (int)this.colors[i];
				long red = (entry & 255) - (bgr & 255);
				long green = ((entry >> 8) & 255) - ((bgr >> 8) & 255);
				long blue = ((entry >> 16) & 255) - ((bgr >> 16) & 255);
				long distance = red * red + green * green + blue * blue;
				if (distance < bestDistance)
				{
					bestDistance = distance;
					best = i;
				}
			}
			return best;
		}

		private static int ToBgr(int rgb)
		{
			return ((rgb & 255) << 16) | (rgb & 0xFF00) | ((rgb >> 16) & 255);
		}
	}
}
