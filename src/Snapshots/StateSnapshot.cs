/*
 * Holds four integers; Copy overwrites them in place from another snapshot.
 */
using System.Runtime.CompilerServices;

namespace Snapshots
{
	internal class StateSnapshot
	{
		internal int FirstValue;
		internal int SecondValue;
		internal int ThirdValue;
		internal int FourthValue;
		/// <summary>
		/// Null source throws before any field changes.
		/// </summary>
		internal void Copy(StateSnapshot source)
		{
			FirstValue = source.FirstValue;
			SecondValue = source.SecondValue;
			ThirdValue = source.ThirdValue;
			FourthValue = source.FourthValue;
		}
	}
}
