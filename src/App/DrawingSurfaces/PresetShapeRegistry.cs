using System.Collections.Generic;

namespace App.DrawingSurfaces
{
	/// <summary>
	/// The shared preset geometry definitions, by kind. A shape that switches to a kind reads the
	/// paths and guides from here and keeps its own adjust values.
	/// </summary>
	internal static class PresetShapeRegistry
	{
		internal static GeometryPresetShape GetDefinition(GeometryFillMode mode)
		{
			GeometryPresetShape definition;
			Definitions.TryGetValue(mode, out definition);
			return definition;
		}

		private static readonly Dictionary<GeometryFillMode, GeometryPresetShape> Definitions = new Dictionary<GeometryFillMode, GeometryPresetShape>();
	}
}
