using System;
using System.Collections;
using Aspose.Cells;

namespace App.Calculation
{
	/// <summary>
	/// MODE: the number met most often.
	/// </summary>
	internal class DirectCalculationFunction
	{
		/// <summary>
		/// The most frequent number of the value (the first met among equals); #N/A when no
		/// number repeats. Errors pass through.
		/// </summary>
		internal static object Calculate(object value)
		{
			if (value is ErrorType)
			{
				return value;
			}
			ArrayList numbers = new ArrayList();
			object error = ValueConverter.AddNumbersFiltered(numbers, value, null, false, false, false, false, false, true);
			if (error is ErrorType)
			{
				return error;
			}
			object best = ErrorType.NA;
			int bestCount = 1;
			for (int i = 0; i < numbers.Count; i++)
			{
				int count = 0;
				for (int j = 0; j < numbers.Count; j++)
				{
					if ((double)numbers[j] == (double)numbers[i])
					{
						count++;
					}
				}
				if (count > bestCount)
				{
					bestCount = count;
					best = numbers[i];
				}
			}
			return best;
		}
	}
}
