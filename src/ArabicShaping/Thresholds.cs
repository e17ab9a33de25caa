/*
 * Holds two static, non-readonly integer bounds, 0 and 49.
 */
namespace ArabicShaping
{
	internal class Thresholds
	{
		internal static int LowerBound = 0;

		internal static int UpperBound = 49;
	}
}
