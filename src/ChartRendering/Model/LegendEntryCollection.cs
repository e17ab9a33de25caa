using System.Collections;

namespace ChartRendering.Model
{
	/// <summary>
	/// The entries of a legend or data table in series order.
	/// </summary>
	internal class LegendEntryCollection
	{
		private ArrayList list = new ArrayList();

		internal int Count
		{
			get
			{
				return this.list.Count;
			}
		}

		internal void Add(LegendEntry entry)
		{
			this.list.Add(entry);
		}

		internal LegendEntry GetEntry(int index)
		{
			return (LegendEntry)this.list[index];
		}

		/// <summary>
		/// The entries to show: without the deleted ones when skipDeleted holds, last first when
		/// reversed holds.
		/// </summary>
		internal ArrayList GetEntries(bool skipDeleted, bool reversed)
		{
			ArrayList entries = new ArrayList();
			foreach (LegendEntry entry in this.list)
			{
				if (!skipDeleted || !entry.isDeleted)
				{
					entries.Add(entry);
				}
			}
			if (reversed)
			{
				entries.Reverse();
			}
			return entries;
		}
	}
}
