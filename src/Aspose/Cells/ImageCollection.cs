using System.Collections;

namespace Aspose.Cells
{
	/// <summary>
	/// The pictures of a workbook that drawing objects refer to by one-based index.
	/// </summary>
	internal class ImageCollection : CollectionBase
	{
		internal OleImageEntry this[int index]
		{
			get
			{
				return (OleImageEntry)this.InnerList[index];
			}
		}

		/// <summary>
		/// Adds a picture and gives its one-based index.
		/// </summary>
		internal int Add(OleImageEntry entry)
		{
			return this.InnerList.Add(entry) + 1;
		}

		/// <summary>
		/// The one-based index in this collection of the copy of a picture that was at index in
		/// its own workbook: the same entry, once more referred to, in the same workbook, else a
		/// new entry with the same bytes; 0 for no picture.
		/// </summary>
		internal int Copy(OleImageEntry entry, int index, bool sameWorkbook)
		{
			if (entry == null || entry.ImageData == null)
			{
				return 0;
			}
			if (sameWorkbook)
			{
				entry.AddReference();
				return index;
			}
			return this.Add(new OleImageEntry((byte[])entry.ImageData.Clone()));
		}
	}
}
