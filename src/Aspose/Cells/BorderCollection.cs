namespace Aspose.Cells
{
	/// <summary>
	/// The sides of a cell's border, by BorderType. Styles keep no borders yet
	/// (Style.GetBorders gives null), so nothing makes one.
	/// </summary>
	internal class BorderCollection
	{
		private Border[] borders = new Border[6];

		internal Border this[BorderType type]
		{
			get
			{
				if (this.borders[(int)type] == null)
				{
					this.borders[(int)type] = new Border();
				}
				return this.borders[(int)type];
			}
		}
	}
}
