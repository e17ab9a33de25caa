using System;

namespace App.Helpers
{
	/// <summary>
	/// Array helpers: the length of one dimension, and filling a range of an array with a value.
	/// </summary>
	internal class ArrayDimensionHelper
	{
		internal static int GetLength(Array array, int dimension)
		{
			return array.GetLength(dimension);
		}

		/// <summary>
		/// Sets the elements from fromIndex up to, not including, toIndex.
		/// </summary>
		internal static void Fill<T>(T[] array, int fromIndex, int toIndex, T value)
		{
			for (int i = fromIndex; i < toIndex; i++)
			{
				array[i] = value;
			}
		}
	}
}
