/*
 * Holds four integer rectangle edges, with a field-by-field copy.
 */
namespace Snapshots
{
    internal class RectangleBounds
    {
        /// <summary>
        /// The parameterless constructor leaves Left and Right at -1 and Top and Bottom at 0.
        /// </summary>
        internal int Left = -1;
        internal int Top;
        internal int Right = -1;
        internal int Bottom;

        internal RectangleBounds()
        {
        }

        internal RectangleBounds(int left, int top, int right, int bottom)
        {
            this.Left = left;
            this.Right = right;
            this.Top = top;
            this.Bottom = bottom;
        }

        internal void Copy(RectangleBounds other)
        {
            this.Left = other.Left;
            this.Top = other.Top;
            this.Right = other.Right;
            this.Bottom = other.Bottom;
        }
    }
}
