/*
 * Describes a reference as either a single index or one or more row areas.
 */
using System;

namespace RangeModels
{
	internal class RangeReference
	{
		internal ushort Flags;

		internal ushort FirstIndex;

		internal ushort SecondIndex;

		private PivotItemList areas;

		internal RangeReference()
		{
		}

		internal RangeReference(int firstIndex)
		{
			this.FirstIndex = (ushort)firstIndex;
			this.Flags = 0;
			// 65535 marks "no second index", which RangeSelectionRecord writes as 1.
			this.SecondIndex = 65535;
		}

		/// <summary>
		/// Both indices get the sentinel and the span goes into areas instead. The ushort casts
		/// keep only the low 16 bits, so 70000 becomes 4464.
		/// </summary>
		internal RangeReference(int firstRow, int lastRow)
		{
			this.FirstIndex = 65535;
			this.SecondIndex = 65535;
			RangeArea area = new RangeArea();
			area.FirstRow = (ushort)firstRow;
			area.LastRow = (ushort)lastRow;
			this.GetOrCreateAreas().Add(area);
		}

		/// <summary>
		/// Returns null until an area has been added.
		/// </summary>
		internal PivotItemList GetAreas()
		{
			return this.areas;
		}

		internal PivotItemList GetOrCreateAreas()
		{
			if (this.areas == null)
			{
				this.areas = new PivotItemList();
			}
			return this.areas;
		}
	}
}
