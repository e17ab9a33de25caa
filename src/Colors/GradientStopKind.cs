namespace Colors
{
	/// <summary>
	/// Kinds of colour transform: Tint and Shade move toward white or black, LumMod and LumOff
	/// scale and offset lightness, Darken and Lighten hold a cell tint as a lightness scale and
	/// offset, Alpha sets opacity. Levels are in 100000ths.
	/// </summary>
	internal enum GradientStopKind
	{
		Tint,
		Shade,
		LumMod,
		LumOff,
		Darken,
		Lighten,
		Alpha
	}
}
