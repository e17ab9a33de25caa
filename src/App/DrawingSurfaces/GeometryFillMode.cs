namespace App.DrawingSurfaces
{
	/// <summary>
	/// Where a GeometryPresetShape takes its paths and guides from. Custom (and the names the
	/// painters give it when they build their own filled or stroked geometry) keeps the shape's own
	/// definition; any other value names a definition held by PresetShapeRegistry. Preset, Filled,
	/// Stroke and const_1 must stay equal to Custom: the painters set them on geometry they have
	/// just built, and a value of its own would make SetFillMode drop that geometry for a
	/// registry definition.
	/// </summary>
	internal enum GeometryFillMode
	{
		Custom = 0,
		Preset = Custom,
		Filled = Custom,
		Stroke = Custom,
		const_1 = Custom,
		const_77 = 77
	}
}
