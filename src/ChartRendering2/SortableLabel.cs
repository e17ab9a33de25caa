/*
 * Holds a label name with a mutable sort order and position. Comparison orders labels by
 * descending sort order, while equality and hashing use the name alone, so two labels can tie in
 * sorting yet be unequal.
 */
using System;

namespace ChartRendering2
{
	internal class SortableLabel : IComparable
	{
		private string name;
		
		private int sortOrder;
		
		private int position;
		
		internal SortableLabel(string labelName, int labelSortOrder)
		{
			name = labelName;
			sortOrder = labelSortOrder;
		}
		
		internal string Name
		{
			get
			{
				return name;
			}
		}
		
		[System.Runtime.CompilerServices.SpecialName]
		internal int GetSortOrder()
		{
            return sortOrder;
        }
		
		[System.Runtime.CompilerServices.SpecialName]
        internal void SetSortOrder(int value)
        {
            sortOrder = value;
        }
		
		[System.Runtime.CompilerServices.SpecialName]
        internal int GetPosition()
        {
            return position;
        }
		
		[System.Runtime.CompilerServices.SpecialName]
        internal void SetPosition(int value)
        {
            position = value;
        }

		#region IComparable Members

		/// <summary>
		/// Sorts descending: with orders 3 and 7, comparing 3 to 7 returns 1, so 7 comes first. A
		/// non-SortableLabel argument throws on the cast.
		/// </summary>
		public int CompareTo(object obj)
		{
			SortableLabel other = (SortableLabel) obj;
			if (other.GetSortOrder() == this.GetSortOrder())
			{
				return 0;
			}
			if (other.GetSortOrder() > this.GetSortOrder())
			{
				return 1;
			}
			return -1;
		}

		#endregion

		public override bool Equals(object obj)
		{
            SortableLabel other = obj as SortableLabel;
            // Null or non-SortableLabel arguments yield false; names are compared ordinally and
            // case-sensitively.
            return other != null && this.Name.Equals(other.Name);
        }

		public override int GetHashCode()
		{
            // Hashing the name alone keeps hashing consistent with Equals.
            return name.GetHashCode();
        }
	}
}
