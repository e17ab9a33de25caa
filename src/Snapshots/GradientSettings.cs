/*
 * Holds a gradient's color type, angle, style and variant count; the style starts as Unknown and
 * the count starts at 1.
 */
using Aspose.Cells;
using Aspose.Cells.Drawing;

namespace Snapshots
{
	internal class GradientSettings
	{
		internal GradientColorType ColorType;

		internal double Angle;

		internal GradientStyleType StyleType = GradientStyleType.Unknown;

		internal int VariantCount = 1;
	}
}
