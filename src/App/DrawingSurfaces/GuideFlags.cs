using System;

namespace App.DrawingSurfaces
{
	/// <summary>
	/// Marks of a guide slot: which edge guides its value came from, and whether it is evaluated.
	/// </summary>
	[Flags]
	internal enum GuideFlags
	{
		None = 0,
		Left = 1,
		Top = 2,
		Right = 4,
		Bottom = 8,
		Evaluated = 16
	}
}
