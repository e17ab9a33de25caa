/*
 * Groups a profile's throttle, extra, filter and item settings. The Get methods create a missing
 * part on their first call, while PeekFilters returns the filter set as it is, which may be null.
 * Copy and SameAs visit filters, extra, throttle and items in turn, handing each part to its own
 * Copy or comparison method.
 */
using System;
using System.Collections;

namespace Snapshots
{
	internal class ProfileSettings : object
	{
		private object owner;
		private ThrottleSettings throttle = null;
		private ExtraSettings extra = null;
		internal ArrayList items;
		private FilterSet filters = null;

		internal ProfileSettings(object owner)
		{
			this.owner = owner;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal ThrottleSettings GetThrottle()
		{
			if (throttle == null)
			{
				this.throttle = new ThrottleSettings();
			}
			return this.throttle;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal ExtraSettings GetExtra()
		{
			if (this.extra == null)
			{
				this.extra = new ExtraSettings();
			}
			return this.extra;
		}

		/// <summary>
		/// Lets callers test for filters without creating the empty FilterSet that GetFilters would
		/// make.
		/// </summary>
		internal FilterSet PeekFilters()
		{
			return this.filters;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal FilterSet GetFilters()
		{
			if (this.filters == null)
			{
				this.filters = new FilterSet();
			}
			return this.filters;
		}

		internal void Copy(ProfileSettings other)
		{
			if (other.filters != null)
			{
				this.filters = new FilterSet();
				// GetFilters returns the set created just above, so the copied rules go into this
				// new object rather than into one shared with other.
				this.GetFilters().Copy(other.filters);
			}
			if (other.extra != null)
			{
				this.extra = new ExtraSettings();
				this.extra.Copy(other.extra);
			}
			if (other.throttle != null)
			{
				this.throttle = new ThrottleSettings();
				this.throttle.Copy(other.throttle);
			}
			if (other.items != null)
			{
				this.items = new ArrayList();
				this.items.AddRange(other.items);
			}
		}

		internal bool SameAs(ProfileSettings other)
		{
			// Every part follows the same rule: both null counts as equal, and one null returns
			// false. The extra part is checked with method_5, and items only by count. A null
			// other throws NullReferenceException.
			if (this.filters != null || other.filters != null)
			{
				if (this.filters == null || other.filters == null)
				{
					return false;
				}
				if (!this.filters.SameAs(other.filters))
				{
					return false;
				}
			}
			if (this.extra != null || other.extra != null)
			{
				if (this.extra == null || other.extra == null)
				{
					return false;
				}
				if (!this.extra.method_5(other.extra))
				{
					return false;
				}
			}
			if (this.throttle != null || other.throttle != null)
			{
				if (this.throttle == null || other.throttle == null)
				{
					return false;
				}
				if (!this.throttle.SameAs(other.throttle))
				{
					return false;
				}
			}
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
			return true;
		}
	}
}
