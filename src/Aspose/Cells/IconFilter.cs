using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// Filters a column by one icon of an icon set.
	/// </summary>
	[ComVisible(true)]
	public class IconFilter
	{
		private IconSetType iconSetType;

		private int iconId;

		internal IconFilter(IconSetType iconSetType, int iconId)
		{
			this.iconSetType = iconSetType;
			this.iconId = iconId;
		}

		public IconSetType IconSetType
		{
			get
			{
				return this.iconSetType;
			}
		}

		public int IconId
		{
			get
			{
				return this.iconId;
			}
		}
	}
}
