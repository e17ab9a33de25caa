/*
 * Plain holder pairing a Shape with its name, label, description and tooltip.
 */
using Aspose.Cells.Drawing;
namespace App.Records
{
	internal class ShapeInfoBase
	{
		internal Shape Shape;

		internal string Name;

		internal string Label;

		internal string Description;

		internal string Tooltip;
	}
}
