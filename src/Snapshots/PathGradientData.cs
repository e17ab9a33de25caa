/*
 * Holds a path gradient's shape and four focus edges. Copy assigns each field, and IsSameAs
 * compares the fields one by one.
 */
namespace Snapshots
{
    using Aspose.Cells.Drawing;

    internal class PathGradientData
    {
        internal PathGradientShape shape;
        /// <summary>
        /// GradientFillView treats all four focus values equal to half of ScaleFactor as a special
        /// case and converts them into edge ratios.
        /// </summary>
        internal int FocusLeft;
        internal int FocusTop;
        internal int FocusBottom;
        internal int FocusRight;

        internal void Copy(PathGradientData other)
        {
            this.shape = other.shape;
            this.FocusLeft = other.FocusLeft;
            this.FocusRight = other.FocusRight;
            this.FocusTop = other.FocusTop;
            this.FocusBottom = other.FocusBottom;
        }

        /// <summary>
        /// Returns false at the first differing field; a null argument throws.
        /// </summary>
        internal bool IsSameAs(PathGradientData other)
        {
            if (this.shape != other.shape)
            {
                return false;
            }
            if (this.FocusLeft != other.FocusLeft)
            {
                return false;
            }
            if (this.FocusRight != other.FocusRight)
            {
                return false;
            }
            if (this.FocusTop != other.FocusTop)
            {
                return false;
            }
            if (this.FocusBottom != other.FocusBottom)
            {
                return false;
            }
            return true;
        }
    }
}
