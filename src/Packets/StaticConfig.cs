namespace Packets
{
	internal class StaticConfig
	{
		private static int profile;

		private static bool isTrial;

		private static int counter;

		static StaticConfig()
		{
			Clear();
		}

		/// <summary>
		/// Defaults are profile 48, trial on and counter 0. These values are shared by every caller
		/// in the process.
		/// </summary>
		internal static void Clear()
		{
			profile = 48;
			isTrial = true;
			counter = 0;
		}

		internal static int GetBufferSize()
		{
			// Returns 256 only for profile 128 with trial off.
			if (profile == 128 && !isTrial)
			{
				return 256;
			}
			return 4096;
		}

		internal static int GetCounter()
		{
			return counter;
		}

		internal static void SetCounter(int value)
		{
			counter = value;
		}

		internal static int GetProfile()
		{
			return profile;
		}

		internal static void SetProfile(int value)
		{
			profile = value;
		}

		internal static void SetTrial(bool value)
		{
			isTrial = value;
		}
	}
}
