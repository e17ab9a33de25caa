namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// The built-in texture fills.
	/// </summary>
	public enum TextureType
	{
		BlueTissuePaper,
		Bouquet,
		BrownMarble,
		Canvas,
		Cork,
		Denim,
		FishFossil,
		Granite,
		GreenMarble,
		MediumWood,
		Newsprint,
		Oak,
		PaperBag,
		Papyrus,
		Parchment,
		PinkTissuePaper,
		PurpleMesh,
		RecycledPaper,
		Sand,
		Stationery,
		Walnut,
		WaterDroplets,
		WhiteMarble,
		WovenMat
	}
}
