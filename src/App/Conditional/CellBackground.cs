/*
 * Describes a cell fill as a pattern plus foreground and background colors, each a fresh object
 * per instance.
 */
using Aspose.Cells;
using App.Records;

namespace App.Conditional
{
	internal class CellBackground
	{
		internal BackgroundType PatternType;

		internal PatternData PatternData;

		internal InternalColor ForegroundColor = new InternalColor(false);

		internal InternalColor BackgroundColor = new InternalColor(false);
	}
}
