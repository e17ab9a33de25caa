/*
 * Holds an items list and up to three FilterRule slots, with deep copy and comparison. Copy builds
 * fresh FilterRule objects through FilterRule.Copy, and SameAs walks the same four parts in order,
 * returning false at the first mismatch.
 */
using System;
using System.Collections;

namespace Snapshots
{
	internal class FilterSet
	{
		internal ArrayList items;
		internal FilterRule first = null;
		internal FilterRule second = null;
		internal FilterRule third = null;

		/// <summary>
		/// Only parts that are set in other get replaced. The new items ArrayList holds the same
		/// element references, so both sets share the elements but not the list.
		/// </summary>
		internal void Copy(FilterSet other)
		{
			if (other.items != null)
			{
				this.items = new ArrayList();
				this.items.AddRange(other.items);
			}
			if (other.first != null)
			{
				this.first = new FilterRule();
				this.first.Copy(other.first);
			}
			if (other.second != null)
			{
				this.second = new FilterRule();
				this.second.Copy(other.second);
			}
			if (other.third != null)
			{
				this.third = new FilterRule();
				this.third.Copy(other.third);
			}
		}

		internal bool SameAs(FilterSet other)
		{
			// A part matches when it is null on both sides, and null on one side only gives false.
			// Two items lists match when their counts are equal.
			if (this.items != null || other.items != null)
			{
				if (this.items == null || other.items == null)
				{
					return false;
				}
				if (this.items.Count != other.items.Count)
				{
					return false;
				}
			}
			if (this.first != null || other.first != null)
			{
				if (this.first == null || other.first == null)
				{
					return false;
				}
				if (!this.first.method_0(other.first))
				{
					return false;
				}
			}
			if (this.second != null || other.second != null)
			{
				if (this.second == null || other.second == null)
				{
					return false;
				}
				if (!this.second.method_0(other.second))
				{
					return false;
				}
			}
			if (this.third != null || other.third != null)
			{
				if (this.third == null || other.third == null)
				{
					return false;
				}
				if (!this.third.method_0(other.third))
				{
					return false;
				}
			}
			return true;
		}
	}
}
