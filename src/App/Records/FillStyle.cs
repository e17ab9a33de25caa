/*
 * Captures a style's fill as either gradient or pattern data, and compares two such captures.
 */
namespace App.Records
{
    internal class FillStyle
    {
        internal int fillType;
        internal PatternData pattern;
        internal GradientData gr;

        /// <summary>
        /// Only one of gr and pattern is loaded, chosen by style.IsGradient. The other stays null.
        /// </summary>
        internal static FillStyle Load(Aspose.Cells.Style style)
        {
            FillStyle fill = new FillStyle();
            if (style.IsGradient)
                fill.gr = GradientData.Load(style);
            else
                fill.pattern = PatternData.Load(style);
            return fill;
        }

        /// <summary>
        /// Two nulls are equal and one null is not. Otherwise the pattern and gradient parts must
        /// both match, and null parts are passed on to their own AreEqual.
        /// </summary>
        internal static bool AreEqual(FillStyle first, FillStyle second)
        {
            if (first == null && second == null)
                return true;
            if (first != null && second != null)
            {
                if (!PatternData.AreEqual(first.pattern, second.pattern))
                    return false;
                if (!GradientData.AreEqual(first.gr, second.gr))
                    return false;
                return true;
            }
            return false;
        }
    }
}
