using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// The icons of an icon-set rule. A name is the kind of icon and the number of icons, so
	/// Arrows3 is three coloured arrows; each has a strip of that name in the icon archive.
	/// </summary>
	[ComVisible(true)]
	public enum IconSetType
	{
		Arrows3,
		ArrowsGray3,
		Flags3,
		TrafficLights31,
		TrafficLights32,
		Signs3,
		Symbols3,
		Symbols32,
		Arrows4,
		ArrowsGray4,
		RedToBlack4,
		Rating4,
		TrafficLights4,
		Arrows5,
		ArrowsGray5,
		Rating5,
		Quarters5,
		Stars3,
		Triangles3,
		Boxes5,
		/// <summary>
		/// Each level takes its own icon from IconSet.CfIcons.
		/// </summary>
		CustomSet,
		None
	}
}
