using System.Collections;
using System.Runtime.InteropServices;

namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// The drawing objects of a worksheet, in the order they were added.
	/// </summary>
	[ComVisible(true)]
	public class ShapeCollection : CollectionBase
	{
		internal ShapeCollection(Worksheet worksheet)
		{
			this.worksheet = worksheet;
		}

		public Shape this[int index]
		{
			get
			{
				return (Shape)this.InnerList[index];
			}
		}

		/// <summary>
		/// Adds a spinner whose upper left corner is the given offsets (in pixels) from the
		/// upper left of the given cell.
		/// </summary>
		public Spinner AddSpinner(int upperLeftRow, int top, int upperLeftColumn, int left, int height, int width)
		{
			Spinner spinner = new Spinner(this);
			this.Place(spinner, upperLeftRow, top, upperLeftColumn, left, height, width);
			return spinner;
		}

		/// <summary>
		/// Adds a copy of a spinner, placed like the new one is given.
		/// </summary>
		public Spinner AddCopy(Spinner source, int upperLeftRow, int top, int upperLeftColumn, int left)
		{
			Spinner spinner = new Spinner(this);
			spinner.Copy(source, new CopyOptions());
			this.Place(spinner, upperLeftRow, top, upperLeftColumn, left, source.Height, source.Width);
			return spinner;
		}

		internal void Add(Shape shape)
		{
			this.InnerList.Add(shape);
		}

		internal Worksheet Worksheet
		{
			get
			{
				return this.worksheet;
			}
		}

		private void Place(Shape shape, int upperLeftRow, int top, int upperLeftColumn, int left, int height, int width)
		{
			shape.SetCellAnchor(upperLeftRow, top, upperLeftColumn, left);
			shape.Width = width;
			shape.Height = height;
			this.Add(shape);
		}

		private Worksheet worksheet;
	}
}
