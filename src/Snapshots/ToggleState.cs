/*
 * Holds an enabled flag, read and written through GetEnabled and SetEnabled, and a Priority. Copy
 * takes both from another instance, and MatchesState returns true only when both are equal.
 */
#pragma warning disable 1591



namespace Snapshots
{
	internal class ToggleState
	{
		public ToggleState()
		{
		}

		internal int Priority;

		[System.Runtime.CompilerServices.SpecialName]
		internal bool GetEnabled()
		{
			return enabled;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal void SetEnabled(bool value)
		{
			this.enabled = value;
		}

		internal void Copy(ToggleState other)
		{
			enabled = other.enabled;
			Priority = other.Priority;
		}

		internal bool MatchesState(ToggleState other)
		{
			if (enabled != other.enabled)
			{
				return false;
			}
			if (Priority != other.Priority)
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// Starts true, so a new instance is enabled until SetEnabled(false) is called.
		/// </summary>
		private bool enabled = true;
	}
}
