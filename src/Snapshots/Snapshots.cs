/*
 * Declares small enums for column, line-cap, path-fill, print and export options.
 */
namespace Snapshots
{
    internal enum ColumnOption {
        Item0, Item1, Item2
    }
    internal enum LineCapSource {
        Flat, Square, Round, Triangle, Anchor, Custom
    }
    internal enum PathFillMode {
        /// <summary>
        /// const_1 and const_4 alias Normal (1) and Darken (4), so they compare equal to those
        /// members.
        /// </summary>
        None, Normal, Lighten, LightenLess, Darken, DarkenLess, const_1 = Normal, const_4 = Darken
    }
    internal enum PrintOption {
        Item0, Item1, Item2, Item3, Item4, Item5 = 8
    }
    internal enum ExportOption {
        Item0, Item1, Item2, Item3 = 4, Item4 = 8, Item5 = 1073741835
    }
}
