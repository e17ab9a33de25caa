/*
 * Holds a throttle mode, timeout, priority and optional LimitValues, copied and compared field by
 * field, with the limits created lazily by GetLimits.
 */
namespace Snapshots
{
	internal class ThrottleSettings
	{
		private ThrottleMode mode;
		internal int Timeout;
		internal int Priority;
		internal LimitValues limits = null;

		/// <summary>
		/// A new instance starts with mode const_46, Timeout 100000, Priority 0 and no limits, so
		/// two fresh instances compare equal under SameAs.
		/// </summary>
		internal ThrottleSettings()
		{
			this.mode = ThrottleMode.const_46;
			this.Timeout = 100000;
		}

		internal void Copy(ThrottleSettings other)
		{
			this.mode = other.mode;
			this.Priority = other.Priority;
			this.Timeout = other.Timeout;
			if (other.limits != null)
			{
				this.limits = new LimitValues();
				this.limits.Copy(other.limits);
			}
		}

		internal bool SameAs(ThrottleSettings other)
		{
			if (this.mode != other.mode)
			{
				return false;
			}
			if (this.Priority != other.Priority)
			{
				return false;
			}
			if (this.Timeout != other.Timeout)
			{
				return false;
			}
			// Limits match when both are null. If only one side has them, the settings differ even
			// when that side's limits are all zeros, as after GetLimits.
			if (this.limits != null || other.limits != null)
			{
				if (this.limits == null || other.limits == null)
				{
					return false;
				}
				if (!this.limits.SameAs(other.limits))
				{
					return false;
				}
			}
			return true;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal ThrottleMode GetMode()
		{
			return this.mode;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal void SetMode(ThrottleMode value)
		{
			this.mode = value;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal LimitValues GetLimits()
		{
			if (this.limits == null)
			{
				this.limits = new LimitValues();
			}
			return this.limits;
		}
	}
}
