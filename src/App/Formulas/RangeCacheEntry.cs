using System;

namespace App.Formulas
{
	/// <summary>
	/// A range whose values the evaluator keeps: sheet (int_0), first row (int_1), first column
	/// (int_2), last row (int_3), last column (int_4) and the values row by row (object_0).
	/// bool_1 tells that a cell of it was calculated inside a circular reference.
	/// </summary>
	internal class RangeCacheEntry
	{
		internal int int_0;

		internal int int_1;

		internal int int_2;

		internal int int_3;

		internal int int_4;

		internal object[][] object_0;

		internal bool bool_1;
	}
}
