using System;
using System.Collections;
using System.Runtime.InteropServices;


namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// Represents a collection of the "GradientStop" objects in the Excel file.
	/// </summary>
	[ComVisible(true)]
    public class GradientStopCollection : CollectionBase
    {
        private GradientFill gradientFill;
		/// <summary>
		/// GradientFill
		/// </summary>
		internal GradientFill GradientFill
		{
			get
			{
				return gradientFill;
			}
		}
		/// <summary>
		/// GradientStopCollection.
		/// </summary>
		internal GradientStopCollection(GradientFill fill)
		{
			gradientFill = fill;
		}
		/// <summary>
		/// Overloading Add methd.
		/// Adds a gradient stop to the collection.
		/// </summary>
		public void Add(double position, CellsColor color, int alpha)
		{
            // The new stop is owned by this collection, not by the colour's source.
            GradientStop c = new GradientStop(this);
            c.Position = position;
            // The colour's internal value is taken directly; a null color throws here.
            c.internalColor = color.internalColor;
			c.SetAlpha(alpha);
			Add(c);
		}

		/// <summary>
		/// Overloading Add methd.
		/// Adds a gradient stop to the collection.
		/// </summary>
		public void Add(double position, System.Drawing.Color color, int alpha)
		{
			GradientStop c = new GradientStop(this);
			c.Position = position;
			// A new RGB colour is built from the ARGB value, so the alpha byte in color goes in
			// with it.
			c.internalColor = new InternalColor(true);
			c.internalColor.SetColor(ColorType.RGB, color.ToArgb());
			c.SetAlpha(alpha);
			Add(c);
		}
		/// <summary>
		/// Adds a gradient stop to the collection.
		/// </summary>
		/// <param name="gradientStop"></param>
		internal void Add(GradientStop gradientStop)
		{
			// Positions are not checked, so duplicate or unordered positions stay as given.
			InnerList.Add(gradientStop);
		}
		/// <summary>
		/// Gets and sets the GradientStop object for a specified index/position.
		/// </summary>
		public GradientStop this[int index]
		{
			get
			{
				return (GradientStop)InnerList[index];
			}
			set
			{
				InnerList[index] = value;
			}
		}
		/// <summary>
		/// Inserts a gradient point/stop at a specified position.
		/// Note, this method doesn't check whether the index is invalid.
		/// </summary>
		/// <param name="index">The specifed index</param>
		/// <param name="gradientStop"></param>
        internal void Insert(int index, GradientStop gradientStop)
		{
			InnerList.Insert(index, gradientStop);
		}
        internal void Copy(GradientStopCollection source)
        {
            // Clearing first leaves exactly the source's stops, each re-owned by this collection.
            // source must not be null.
            InnerList.Clear();
            for (int i = 0; i < source.Count; ++i)
            {
                GradientStop item = new GradientStop(this);
                item.Copy(source[i]);
                InnerList.Add(item);
            }
        }
        internal bool MatchesStops(GradientStopCollection other)
        {
            // Stops are compared in index order, so the same stops in a different order do not
            // match.
            if (Count != other.Count)
                return false;
            for (int i = 0; i < other.Count; ++i)
            {
                if (!this[i].IsSameStop(other[i]))
                    return false;
            }
            return true;
        }
    }
}
