using System.Drawing;

namespace Colors
{
	/// <summary>
	/// The colours of the workbook's theme, by theme index as cell colours give it: 0 light 1,
	/// 1 dark 1, 2 light 2, 3 dark 2, 4 to 9 accents 1 to 6, 10 hyperlink, 11 followed
	/// hyperlink. A new workbook has the Office theme.
	/// </summary>
	internal class ThemeData
	{
		private int[] colors = new int[]
		{
			0xFFFFFF, 0x000000, 0xEEECE1, 0x1F497D, 0x4F81BD, 0xC0504D,
			0x9BBB59, 0x8064A2, 0x4BACC6, 0xF79646, 0x0000FF, 0x800080
		};

		internal Color GetThemeColor(int index)
		{
			if (index < 0 || index >= this.colors.Length)
			{
				return Color.Empty;
			}
			return Color.FromArgb(255, Color.FromArgb(this.colors[index]));
		}
	}
}
