namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// The built-in two-or-more colour gradients.
	/// </summary>
	public enum GradientPresetType
	{
		Brass,
		CalmWater,
		Chrome,
		ChromeII,
		Daybreak,
		Desert,
		EarlySunset,
		Fire,
		Fog,
		Gold,
		GoldII,
		Horizon,
		LateSunset,
		Mahogany,
		Moss,
		Nightfall,
		Ocean,
		Parchment,
		Peacock,
		Rainbow,
		RainbowII,
		Sapphire,
		Silver,
		Wheat
	}
}
