/*
 * Performs a vector-style lookup over an array value, scanning from the end toward the start and
 * returning the paired entry at the first position whose comparison with the lookup value is not
 * negative, or NA if none is. Comparisons go through CriteriaComparer.CompareTo, and an error
 * result from it is returned at once.
 */
using System;
using Aspose.Cells;

namespace App.Calculation
{
	internal class LookupHelpers
	{
		internal static object VectorLookup(object lookupValue, object lookupRange, bool compareFlag)
		{
			if (lookupRange is Array)
			{
				Array array = (Array)lookupRange;
				object value = array.GetValue(0);
				bool isNested = value is Array;
				if (isNested)
				{
					Array firstRow = (Array)value;
					// A nested range with more columns than rows is searched along its first row,
					// and the answer comes from the same column of the last row.
					if (firstRow.Length > array.Length)
					{
						for (int column = firstRow.Length - 1; column >= 0; column--)
						{
							object cellValue = firstRow.GetValue(column);
							object comparison = CriteriaComparer.CompareTo(lookupValue, cellValue, compareFlag, true);
							if (comparison is ErrorType)
							{
								return comparison;
							}
							double difference = (double)comparison;
							if (!(difference < 0.0))
							{
								return ((Array)array.GetValue(array.Length - 1)).GetValue(column);
							}
						}
						return ErrorType.NA;
					}
				}
				// Otherwise rows are searched by their first element (or plain elements for a flat
				// array), and a nested match returns the last element of that row.
				for (int row = array.Length - 1; row >= 0; row--)
				{
					value = array.GetValue(row);
					Array rowArray = value as Array;
					if (isNested)
					{
						value = rowArray.GetValue(0);
					}
					object rowComparison = CriteriaComparer.CompareTo(lookupValue, value, compareFlag, true);
					if (rowComparison is ErrorType)
					{
						return rowComparison;
					}
					double rowDifference = (double)rowComparison;
					if (rowDifference < 0.0)
					{
						continue;
					}
					if (!isNested)
					{
						return value;
					}
					return rowArray.GetValue(rowArray.Length - 1);
				}
			}
			return ErrorType.NA;
		}
	}
}
