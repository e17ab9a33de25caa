using System.Collections.Generic;

namespace Aspose.Cells
{
	/// <summary>
	/// The workbook's table of styles that cells refer to by index; the first 16 entries are the
	/// default style, entry 15 being the one a cell without its own takes.
	/// </summary>
	internal class StyleCollection
	{
		private readonly List<Style> styles = new List<Style>();

		internal StyleCollection(WorksheetCollection worksheets)
		{
			for (int i = 0; i < 16; i++)
			{
				this.styles.Add(new Style(worksheets));
			}
		}

		internal int Count
		{
			get
			{
				return this.styles.Count;
			}
		}

		internal Style this[int index]
		{
			get
			{
				return this.styles[index];
			}
		}

		/// <summary>
		/// The index of style in the table, added when it is not there yet.
		/// </summary>
		internal int IndexOf(Style style)
		{
			int index = this.styles.IndexOf(style);
			if (index < 0)
			{
				index = this.styles.Count;
				this.styles.Add(style);
			}
			return index;
		}
	}
}
