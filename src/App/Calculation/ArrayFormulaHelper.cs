/*
 * Provides element-wise helpers for formula evaluation over jagged arrays. Most methods take an
 * array of rows, where each row is an array or null for a missing row, pair cells by position,
 * pass each pair to a NumericFunctions routine and build a new jagged result. The arithmetic
 * combiners first call ArrayHelper.ExpandToSameShape so both operands can be indexed row by row.
 * ApplyBroadcastOperation instead uses BroadcastArrays, which stretches single-row, single-column
 * or scalar operands to the largest shape. Other methods join text, build masks, count cells, or
 * fill caller-supplied lists, and AbsoluteValues and CollectNumericPairs return the first
 * ErrorType they meet instead of a result.
 */
using System;
using System.Collections;
using Aspose.Cells;

namespace App.Calculation
{
	/// <summary>
	/// Stateless: every member is static and works only on its arguments and the workbook settings
	/// passed in.
	/// </summary>
	internal class ArrayFormulaHelper
	{
		/// <summary>
		/// Compares lengths first, then stops at the first differing byte. Two empty arrays compare
		/// equal.
		/// </summary>
		internal static bool Equals(byte[] first, byte[] second)
		{
			bool result;
			if (first.Length != second.Length)
			{
				result = false;
			}
			else
			{
				for (int i = 0; i < first.Length; i++)
				{
					if (first[i] != second[i])
					{
						return false;
					}
				}
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Reshapes every element of values to one common grid. The row count is the largest matrix
		/// height and the width is the largest first-row length among matrix elements. Null
		/// elements stay null in the output, and non-matrix elements are treated as scalars.
		/// </summary>
		internal static object[] BroadcastArrays(object[] values)
		{
			int rowCount = 1;
			int columnCount = 1;
			bool sameShape = true;
			for (int i = 0; i < values.Length; i++)
			{
				// Only object[][] elements take part in measuring. Scalars never change rowCount,
				// columnCount or sameShape.
				bool isMatrix = values[i] != null && values[i] is object[][];
				if (isMatrix)
				{
					object[][] matrix = (object[][])values[i];
					bool moreRows = matrix.Length > rowCount;
					if (moreRows)
					{
						rowCount = matrix.Length;
						// A size change at index 0 only sets the first target. At any later index
						// it means the shapes differ, so the array must be rebuilt.
						bool notFirst = i != 0;
						if (notFirst)
						{
							sameShape = false;
						}
					}
					else
					{
						bool fewerRows = matrix.Length < rowCount;
						if (fewerRows)
						{
							bool notFirst = i != 0;
							if (notFirst)
							{
								sameShape = false;
							}
						}
					}
					// The width is read from row 0 alone, so row 0 of each matrix must be present.
					bool moreColumns = matrix[0].Length > columnCount;
					if (moreColumns)
					{
						columnCount = matrix[0].Length;
						bool notFirst = i != 0;
						if (notFirst)
						{
							sameShape = false;
						}
					}
					else
					{
						bool fewerColumns = matrix[0].Length < columnCount;
						if (fewerColumns)
						{
							bool notFirst = i != 0;
							if (notFirst)
							{
								sameShape = false;
							}
						}
					}
				}
			}
			bool unchanged = sameShape;
			object[] result;
			// If nothing differed, the same array instance is returned with no copying. For
			// example, [2x2 matrix, 5] comes back unchanged, with the scalar not expanded.
			if (unchanged)
			{
				result = values;
			}
			else
			{
				object[] broadcast = new object[values.Length];
				for (int index = 0; index < values.Length; index++)
				{
					bool hasValue = values[index] != null;
					if (hasValue)
					{
						object[][] target = new object[rowCount][];
						bool isSourceMatrix = values[index] is object[][];
						if (isSourceMatrix)
						{
							object[][] source = (object[][])values[index];
							int sourceRows = source.Length;
							int sourceColumns = source[0].Length;
							// A 1x1 source fills the whole grid. For example, [[7]] stretched to
							// 2x3 gives six 7s.
							bool singleRow = sourceRows == 1;
							if (singleRow)
							{
								bool singleCell = sourceColumns == 1;
								if (singleCell)
								{
									for (int row = 0; row < rowCount; row++)
									{
										target[row] = new object[columnCount];
										for (int column = 0; column < columnCount; column++)
										{
											target[row][column] = source[0][0];
										}
									}
								}
								else
								{
									// A single row is repeated in every target row. Cells past its
									// width stay null, so [[a,b]] stretched to 3x3 gives three
									// rows of [a,b,null].
									for (int row = 0; row < rowCount; row++)
									{
										target[row] = new object[columnCount];
										for (int column = 0; column < sourceColumns; column++)
										{
											target[row][column] = source[0][column];
										}
									}
								}
							}
							else
							{
								bool singleColumn = sourceColumns == 1;
								if (singleColumn)
								{
									// A single column is repeated across each row. Target rows
									// beyond the source's height, or where the source row is null,
									// are left as all-null rows.
									for (int row = 0; row < rowCount; row++)
									{
										target[row] = new object[columnCount];
										bool withinSource = row < sourceRows;
										if (withinSource)
										{
											bool rowPresent = source[row] != null;
											if (rowPresent)
											{
												for (int column = 0; column < columnCount; column++)
												{
													target[row][column] = source[row][0];
												}
											}
										}
									}
								}
								else
								{
									bool fullShape = sourceRows == rowCount && sourceColumns == columnCount;
									if (fullShape)
									{
										// An exact match reuses the source's row array itself
										// rather than a copy.
										target = source;
									}
									else
									{
										// The source is copied into a larger grid, and the
										// uncovered cells stay null.
										for (int row = 0; row < rowCount; row++)
										{
											target[row] = new object[columnCount];
											bool withinSource = row < sourceRows;
											if (withinSource)
											{
												bool rowPresent = source[row] != null;
												if (rowPresent)
												{
													for (int column = 0; column < source[row].Length; column++)
													{
														target[row][column] = source[row][column];
													}
												}
											}
										}
									}
								}
							}
						}
						else
						{
							// A non-null scalar fills every cell of the grid.
							for (int row = 0; row < rowCount; row++)
							{
								target[row] = new object[columnCount];
								for (int column = 0; column < columnCount; column++)
								{
									target[row][column] = values[index];
								}
							}
						}
						broadcast[index] = target;
					}
				}
				result = broadcast;
			}
			return result;
		}

		/// <summary>
		/// After ExpandToSameShape, each pair of cells goes through NumericFunctions.AddOrSubtract,
		/// with operationFlag passed through unchanged. A row that is null on one side contributes
		/// 0.0 for each of its cells.
		/// </summary>
		internal static object CombineArraysWithFlag(Workbook workbook, object left, object right, bool operationFlag)
		{
			ArrayHelper.ExpandToSameShape(ref left, ref right);
			object[] leftRows = (object[])left;
			object[] rightRows = (object[])right;
			object[][] result = new object[leftRows.Length][];
			int columnCount = 0;
			for (int i = 0; i < leftRows.Length; i++)
			{
				Array leftRow = (Array)leftRows[i];
				Array rightRow = (Array)rightRows[i];
				bool firstRow = i == 0;
				if (firstRow)
				{
					// The width is fixed once from row 0, taken from the left side or else the
					// right. If both sides of row 0 are null, the width is 0 and every result row
					// is empty.
					columnCount = (leftRow != null) ? leftRow.Length : ((rightRow != null) ? rightRow.Length : 0);
				}
				result[i] = new object[columnCount];
				for (int j = 0; j < columnCount; j++)
				{
					result[i][j] = NumericFunctions.AddOrSubtract(workbook, (leftRow == null) ? 0.0 : leftRow.GetValue(j), (rightRow == null) ? 0.0 : rightRow.GetValue(j), operationFlag);
				}
			}
			return result;
		}

		/// <summary>
		/// Multiplies paired cells with NumericFunctions.Multiply. A result row stays null wherever
		/// either side's row is null.
		/// </summary>
		internal static object CombineArraysSkipNulls(Workbook workbook, object left, object right)
		{
			ArrayHelper.ExpandToSameShape(ref left, ref right);
			object[] leftRows = (object[])left;
			object[] rightRows = (object[])right;
			object[][] result = new object[leftRows.Length][];
			int columnCount = 0;
			for (int i = 0; i < leftRows.Length; i++)
			{
				Array leftRow = (Array)leftRows[i];
				Array rightRow = (Array)rightRows[i];
				bool bothPresent = leftRow != null && rightRow != null;
				if (bothPresent)
				{
					// columnCount is set from the first row that has both sides present.
					bool firstRow = columnCount == 0;
					if (firstRow)
					{
						columnCount = leftRow.Length;
					}
					result[i] = new object[columnCount];
					for (int j = 0; j < columnCount; j++)
					{
						result[i][j] = NumericFunctions.Multiply(workbook, leftRow.GetValue(j), (rightRow == null) ? 0.0 : rightRow.GetValue(j));
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Divides with NumericFunctions.Divide and writes each quotient back into the left rows'
		/// own cells, then returns the left row array. Rows where either side is null keep their
		/// old contents.
		/// </summary>
		internal static object UpdateArraysInPlace(Workbook workbook, object left, object right)
		{
			ArrayHelper.ExpandToSameShape(ref left, ref right);
			object[] leftRows = (object[])left;
			object[] rightRows = (object[])right;
			for (int i = 0; i < leftRows.Length; i++)
			{
				Array leftRow = (Array)leftRows[i];
				Array rightRow = (Array)rightRows[i];
				bool bothPresent = leftRow != null && rightRow != null;
				if (bothPresent)
				{
					for (int j = 0; j < leftRow.Length; j++)
					{
						leftRow.SetValue(NumericFunctions.Divide(workbook, leftRow.GetValue(j), rightRow.GetValue(j)), j);
					}
					leftRows[i] = leftRow;
				}
			}
			return leftRows;
		}

		/// <summary>
		/// Pairs cells through NumericFunctions.PowerChecked. Each result row takes its width from
		/// its own left row, and rows missing on either side stay null.
		/// </summary>
		internal static object CombineArraysPairwise(Workbook workbook, object left, object right)
		{
			ArrayHelper.ExpandToSameShape(ref left, ref right);
			object[] leftRows = (object[])left;
			object[] rightRows = (object[])right;
			object[][] result = new object[leftRows.Length][];
			for (int i = 0; i < leftRows.Length; i++)
			{
				Array leftRow = (Array)leftRows[i];
				Array rightRow = (Array)rightRows[i];
				bool bothPresent = leftRow != null && rightRow != null;
				if (bothPresent)
				{
					result[i] = new object[leftRow.Length];
					for (int j = 0; j < leftRow.Length; j++)
					{
						result[i][j] = NumericFunctions.PowerChecked(workbook, leftRow.GetValue(j), rightRow.GetValue(j));
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Joins text cell by cell and always returns one array per element of first. A null first
		/// element yields the second value's text alone; a row missing on one side only is joined
		/// as a row of blanks. A scalar first element is joined with the matching second element.
		/// </summary>
		internal static object ConcatenateArrays(Array first, Array second)
		{
			object[][] result = new object[first.Length][];
			for (int i = 0; i < first.Length; i++)
			{
				// Each element is a row array, a scalar, or null, and the branches below handle
				// each case.
				object value = first.GetValue(i);
				// A missing first row against a present second row is joined as a row of blanks.
				if (value == null && second.GetValue(i) is Array)
				{
					value = new object[((Array)second.GetValue(i)).Length];
				}
				bool isNull = value == null;
				if (isNull)
				{
					// A null second element as well gives empty text.
					result[i] = new object[]
					{
						(second.GetValue(i) == null) ? "" : second.GetValue(i).ToString()
					};
				}
				else
				{
					bool isArray = value is Array;
					if (isArray)
					{
						Array firstRow = (Array)value;
						// A missing second row is joined as a row of blanks.
						Array secondRow = (Array)second.GetValue(i) ?? new object[firstRow.Length];
						// The result width follows the second row while the loop runs over the
						// first row. For example, a first row of 2 cells with a second row of 3
						// leaves the third result cell null.
						result[i] = new object[secondRow.Length];
						for (int j = 0; j < firstRow.Length; j++)
						{
							object firstValue = firstRow.GetValue(j);
							bool firstMissing = firstValue == null;
							if (firstMissing)
							{
								firstValue = "";
							}
							object secondValue = secondRow.GetValue(j);
							bool secondMissing = secondValue == null;
							if (secondMissing)
							{
								secondValue = "";
							}
							// Null cells become empty text before joining. For example, 1.5 and
							// "x" give "1.5x"; double.ToString follows the current culture.
							result[i][j] = firstValue.ToString() + secondValue.ToString();
						}
					}
					else
					{
						// A scalar first element gives a one-cell row. If the second element is
						// null, the row holds the first element's text alone.
						object secondValue = second.GetValue(i);
						bool secondMissing = secondValue == null;
						if (secondMissing)
						{
							result[i] = new object[]
							{
								value.ToString()
							};
						}
						else
						{
							result[i] = new object[]
							{
								value.ToString() + secondValue.ToString()
							};
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Appends the suffix's text to every cell, with null cells and a null suffix taken as
		/// empty text. For example, row ["a", null] with suffix 1 gives ["a1","1"].
		/// </summary>
		internal static object ConcatenateWithScalar(Array values, object suffix)
		{
			object[][] result = new object[values.Length][];
			for (int i = 0; i < values.Length; i++)
			{
				object value = values.GetValue(i);
				bool isNull = value == null;
				if (isNull)
				{
					// A null element becomes the suffix alone.
					result[i] = new object[]
					{
						(suffix == null) ? "" : suffix.ToString()
					};
				}
				else
				{
					// An element that is neither null nor an array leaves its result row null.
					bool isArray = value is Array;
					if (isArray)
					{
						Array row = (Array)value;
						result[i] = new object[row.Length];
						for (int j = 0; j < row.Length; j++)
						{
							object cell = row.GetValue(j);
							bool cellMissing = cell == null;
							if (cellMissing)
							{
								cell = "";
							}
							object text = suffix;
							bool textMissing = text == null;
							if (textMissing)
							{
								text = "";
							}
							result[i][j] = cell.ToString() + text.ToString();
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Compares values with NumericFunctions.AreEqual. Two non-matrices give one comparison
		/// result, and any matrix operand gives a matrix of results built on a CopyRows copy.
		/// </summary>
		internal static object ApplyBinaryOperation(Workbook workbook, object left, object right)
		{
			bool bothScalar = !(left is object[][]) && !(right is object[][]);
			object result;
			if (bothScalar)
			{
				result = NumericFunctions.AreEqual(workbook, left, right);
			}
			else
			{
				bool leftIsMatrix = left is object[][];
				if (leftIsMatrix)
				{
					bool rightIsMatrix = right is object[][];
					if (rightIsMatrix)
					{
						object[][] rightMatrix = (object[][])right;
						// Works on a copy from ArrayHelper.CopyRows and writes the results into
						// it.
						object[][] copy = ArrayHelper.CopyRows((object[][])left);
						for (int i = 0; i < copy.Length; i++)
						{
							object[] row = copy[i];
							bool rowPresent = row != null;
							if (rowPresent)
							{
								// A null right row compares each left cell against null. Right
								// cells are read at the left row's indexes.
								object[] rightRow = rightMatrix[i];
								for (int j = 0; j < row.Length; j++)
								{
									row[j] = NumericFunctions.AreEqual(workbook, row[j], (rightRow == null) ? null : rightRow[j]);
								}
							}
						}
						return copy;
					}
					// When only the left operand is a matrix, the operands are swapped. The loop
					// below can then always take the matrix from right and the scalar from left.
					object swap = left;
					left = right;
					right = swap;
				}
				object[][] matrix = ArrayHelper.CopyRows((object[][])right);
				for (int k = 0; k < matrix.Length; k++)
				{
					object[] row = matrix[k];
					bool rowPresent = row != null;
					if (rowPresent)
					{
						for (int l = 0; l < row.Length; l++)
						{
							object cell = row[l];
							// In this branch null cells are kept as null instead of being
							// compared.
							bool cellPresent = cell != null;
							if (cellPresent)
							{
								row[l] = NumericFunctions.AreEqual(workbook, left, cell);
							}
						}
					}
				}
				result = matrix;
			}
			return result;
		}

		/// <summary>
		/// Maps each cell to NumericFunctions.IsZero. Whether the input is jagged or flat is
		/// decided from element 0 alone; a flat input gives a one-column matrix, one row per
		/// element.
		/// </summary>
		internal static object ToObjectMatrix(Workbook workbook, object values)
		{
			Array rows = (Array)values;
			object[][] matrix = new object[rows.Length][];
			object value = rows.GetValue(0);
			bool isArray = value is Array;
			object result;
			if (isArray)
			{
				// Every result row takes row 0's width. A null row becomes a row of true values of
				// that width.
				int length = ((Array)value).Length;
				for (int i = 0; i < rows.Length; i++)
				{
					matrix[i] = new object[length];
					value = rows.GetValue(i);
					bool isNull = value == null;
					if (isNull)
					{
						for (int j = 0; j < length; j++)
						{
							matrix[i][j] = true;
						}
					}
					else
					{
						Array row = (Array)value;
						for (int k = 0; k < length; k++)
						{
							matrix[i][k] = NumericFunctions.IsZero(workbook, row.GetValue(k));
						}
					}
				}
				result = matrix;
			}
			else
			{
				for (int l = 0; l < rows.Length; l++)
				{
					matrix[l] = new object[1];
					matrix[l][0] = NumericFunctions.IsZero(workbook, rows.GetValue(l));
				}
				result = matrix;
			}
			return result;
		}

		/// <summary>
		/// Marks each cell true only when it holds a double or DateTime. Null cells are false, and
		/// null rows stay null in the mask.
		/// </summary>
		internal static object NumericCellMask(object values)
		{
			Array rows = (Array)values;
			object[][] mask = new object[rows.Length][];
			int columnCount = 0;
			for (int i = 0; i < rows.Length; i++)
			{
				bool rowPresent = rows.GetValue(i) != null;
				if (rowPresent)
				{
					Array row = (Array)rows.GetValue(i);
					bool firstRow = columnCount == 0;
					if (firstRow)
					{
						columnCount = row.Length;
					}
					mask[i] = new object[columnCount];
					// The loop runs over this row's own length while the result width comes from
					// the first present row. A row longer than that would overflow.
					for (int j = 0; j < row.Length; j++)
					{
						bool isNull = row.GetValue(j) == null;
						if (isNull)
						{
							mask[i][j] = false;
						}
						else
						{
							// The check is by exact type code, so a boxed int or decimal is marked
							// false.
							TypeCode typeCode = Type.GetTypeCode(row.GetValue(j).GetType());
							bool isNumeric = typeCode == TypeCode.Double || typeCode == TypeCode.DateTime;
							if (isNumeric)
							{
								mask[i][j] = true;
							}
							else
							{
								mask[i][j] = false;
							}
						}
					}
				}
			}
			return mask;
		}

		/// <summary>
		/// A double[][] input is mapped with Math.Abs, with the row width taken from row 0. Any
		/// other array of rows goes through NumericFunctions.Abs with the workbook settings, and
		/// the first ErrorType it yields is returned in place of the matrix.
		/// </summary>
		internal static object AbsoluteValues(Workbook workbook, object values)
		{
			object[][] matrix = null;
			bool isDoubleMatrix = values is double[][];
			object result;
			if (isDoubleMatrix)
			{
				double[][] numbers = (double[][])values;
				int columnCount = numbers[0].Length;
				matrix = new object[numbers.Length][];
				for (int i = 0; i < numbers.Length; i++)
				{
					bool rowPresent = numbers[i] != null;
					if (rowPresent)
					{
						matrix[i] = new object[columnCount];
						for (int j = 0; j < numbers[i].Length; j++)
						{
							matrix[i][j] = Math.Abs(numbers[i][j]);
						}
					}
				}
				result = matrix;
			}
			else
			{
				Array rows = (Array)values;
				matrix = new object[rows.Length][];
				for (int k = 0; k < rows.Length; k++)
				{
					object value = rows.GetValue(k);
					bool rowPresent = value != null;
					if (rowPresent)
					{
						Array row = (Array)value;
						matrix[k] = new object[row.Length];
						for (int l = 0; l < row.Length; l++)
						{
							object absolute = NumericFunctions.Abs(row.GetValue(l), workbook.Settings);
							bool isError = absolute is ErrorType;
							if (isError)
							{
								return absolute;
							}
							matrix[k][l] = absolute;
						}
					}
				}
				result = matrix;
			}
			return result;
		}

		/// <summary>
		/// Compares the row counts and then only the lengths of the two row-0 arrays. Later rows
		/// are not checked.
		/// </summary>
		internal static bool HaveSameShape(Array first, Array second)
		{
			bool result;
			if (first.Length != second.Length)
			{
				result = false;
			}
			else
			{
				Array firstRow = (Array)first.GetValue(0);
				Array secondRow = (Array)second.GetValue(0);
				result = (firstRow.Length == secondRow.Length);
			}
			return result;
		}

		/// <summary>
		/// Appends matched numeric pairs to firstValues and secondValues, and returns null when the
		/// scan finishes. An ErrorType on either side stops the scan and is returned, and any pairs
		/// added before it stay in the lists.
		/// </summary>
		internal static object CollectNumericPairs(Workbook workbook, Array first, Array second, ArrayList firstValues, ArrayList secondValues)
		{
			int length = ((Array)first.GetValue(0)).Length;
			for (int i = 0; i < first.Length; i++)
			{
				Array firstRow = (Array)first.GetValue(i);
				Array secondRow = (Array)second.GetValue(i);
				// The width comes from row 0 of first. A null row on either side skips that whole
				// row.
				for (int j = 0; firstRow != null && secondRow != null && j < length; j++)
				{
					object value = firstRow.GetValue(j);
					object value2 = secondRow.GetValue(j);
					bool bothPresent = value != null && value2 != null;
					if (bothPresent)
					{
						// The first side is checked for an error before the second, so when both
						// hold errors the first one is returned.
						bool firstIsError = value is ErrorType;
						if (firstIsError)
						{
							return value;
						}
						bool secondIsError = value2 is ErrorType;
						if (secondIsError)
						{
							return value2;
						}
						// Only double and DateTime pairs are kept, and any other type on either
						// side is skipped silently. DateTimes become serial numbers using the
						// workbook's Date1904 setting; for example, (2.0, a date) adds 2.0 and
						// that date's serial.
						TypeCode typeCode = Type.GetTypeCode(value.GetType());
						switch (typeCode)
						{
						case TypeCode.Double:
						{
							TypeCode typeCode2 = Type.GetTypeCode(value2.GetType());
							if (typeCode2 != TypeCode.Double)
							{
								if (typeCode2 == TypeCode.DateTime)
								{
									firstValues.Add(value);
									secondValues.Add(CellsHelper.GetDoubleFromDateTime((DateTime)value2, workbook.Settings.Date1904));
								}
							}
							else
							{
								firstValues.Add(value);
								secondValues.Add(value2);
							}
							break;
						}
						case TypeCode.DateTime:
						{
							TypeCode typeCode3 = Type.GetTypeCode(value2.GetType());
							if (typeCode3 != TypeCode.Double)
							{
								if (typeCode3 == TypeCode.DateTime)
								{
									firstValues.Add(CellsHelper.GetDoubleFromDateTime((DateTime)value, workbook.Settings.Date1904));
									secondValues.Add(CellsHelper.GetDoubleFromDateTime((DateTime)value2, workbook.Settings.Date1904));
								}
							}
							else
							{
								firstValues.Add(CellsHelper.GetDoubleFromDateTime((DateTime)value, workbook.Settings.Date1904));
								secondValues.Add(value2);
							}
							break;
						}
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Counts cells that are null or empty strings. A whitespace string is not counted.
		/// </summary>
		internal static int CountBlanks(object values)
		{
			int count = 0;
			Array rows = (Array)values;
			Array row = (Array)rows.GetValue(0);
			int length = row.Length;
			for (int i = 0; i < rows.Length; i++)
			{
				row = (Array)rows.GetValue(i);
				bool rowMissing = row == null;
				if (rowMissing)
				{
					// A missing row counts as a full row of blanks, using row 0's width. With row
					// 0 of width 3, each null row adds 3.
					count += length;
				}
				else
				{
					for (int j = 0; j < row.Length; j++)
					{
						object value = row.GetValue(j);
						bool isNull = value == null;
						if (isNull)
						{
							count++;
						}
						else
						{
							bool isEmptyText = value is string && ((string)value).Length == 0;
							if (isEmptyText)
							{
								count++;
							}
						}
					}
				}
			}
			return count;
		}

		/// <summary>
		/// Accepts a jagged or a flat array and counts only boxed doubles. DateTime, int and
		/// numeric text are not counted.
		/// </summary>
		internal static int CountNumbers(object values)
		{
			int count = 0;
			Array rows = (Array)values;
			for (int i = 0; i < rows.Length; i++)
			{
				object value = rows.GetValue(i);
				bool isArray = value is Array;
				if (isArray)
				{
					Array row = (Array)value;
					for (int j = 0; j < row.Length; j++)
					{
						value = row.GetValue(j);
						bool isNumber = value is double;
						if (isNumber)
						{
							count++;
						}
					}
				}
				else
				{
					bool isNumber = value is double;
					if (isNumber)
					{
						count++;
					}
				}
			}
			return count;
		}

		/// <summary>
		/// Converts every cell through ValueConverter.ToWholeDateSerial. Input that is not a double or
		/// object matrix returns ErrorType.Value.
		/// </summary>
		internal static object ToValueMatrix(object values, bool convertFlag)
		{
			object[][] matrix = null;
			bool isDoubleMatrix = values is double[][];
			object result;
			if (isDoubleMatrix)
			{
				double[][] numbers = (double[][])values;
				// Null rows stay null. Each result row keeps its source row's own length.
				matrix = new object[numbers.Length][];
				for (int i = 0; i < numbers.Length; i++)
				{
					bool rowPresent = numbers[i] != null;
					if (rowPresent)
					{
						matrix[i] = new object[numbers[i].Length];
						for (int j = 0; j < numbers[i].Length; j++)
						{
							// convertFlag is passed unchanged to every cell's conversion.
							matrix[i][j] = ValueConverter.ToWholeDateSerial(numbers[i][j], convertFlag);
						}
					}
				}
				result = matrix;
			}
			else
			{
				bool isObjectMatrix = values is object[][];
				if (isObjectMatrix)
				{
					object[][] cells = (object[][])values;
					matrix = new object[cells.Length][];
					for (int k = 0; k < cells.Length; k++)
					{
						bool rowPresent = cells[k] != null;
						if (rowPresent)
						{
							matrix[k] = new object[cells[k].Length];
							for (int l = 0; l < cells[k].Length; l++)
							{
								matrix[k][l] = ValueConverter.ToWholeDateSerial(cells[k][l], convertFlag);
							}
						}
					}
					result = matrix;
				}
				else
				{
					result = ErrorType.Value;
				}
			}
			return result;
		}

		/// <summary>
		/// Returns 0 for input that is not an array. Inside row arrays, every non-null cell counts,
		/// including empty strings and errors, while top-level scalars count only when they are
		/// doubles.
		/// </summary>
		internal static int CountNonEmpty(object values)
		{
			int count = 0;
			bool isArray = values is Array;
			if (isArray)
			{
				Array rows = (Array)values;
				for (int i = 0; i < rows.Length; i++)
				{
					object value = rows.GetValue(i);
					bool isRow = value is Array;
					if (isRow)
					{
						Array row = (Array)value;
						for (int j = 0; j < row.Length; j++)
						{
							value = row.GetValue(j);
							bool isPresent = value != null;
							if (isPresent)
							{
								count++;
							}
						}
					}
					else
					{
						bool isNumber = value is double;
						if (isNumber)
						{
							count++;
						}
					}
				}
			}
			return count;
		}

		/// <summary>
		/// mode -1 truncates, 0 rounds and 1 rounds away, each with the same digits for every cell.
		/// Any other mode leaves the cells null.
		/// </summary>
		internal static object ApplyOperationByMode(object[][] values, object digits, Workbook workbook, int mode)
		{
			object[][] result = new object[values.Length][];
			// The width comes from row 0. A null input row still yields a full result row, because
			// null is passed for each of its cells.
			int columnCount = values[0].Length;
			for (int i = 0; i < values.Length; i++)
			{
				result[i] = new object[columnCount];
				for (int j = 0; j < columnCount; j++)
				{
					switch (mode)
					{
					case -1:
						result[i][j] = NumericFunctions.TruncateToDigits((values[i] == null) ? null : values[i][j], digits, workbook);
						break;
					case 0:
						result[i][j] = NumericFunctions.RoundToDigits((values[i] == null) ? null : values[i][j], digits, workbook);
						break;
					case 1:
						result[i][j] = NumericFunctions.RoundAwayToDigits((values[i] == null) ? null : values[i][j], digits, workbook);
						break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Applies NumericFunctions.Mod cell by cell. Two matrices are first broadcast to one
		/// shape, a scalar right operand is used for every cell, and a non-matrix left operand is
		/// paired with each cell of the right matrix.
		/// </summary>
		internal static object ApplyBroadcastOperation(object left, object right, WorkbookSettings settings)
		{
			bool leftIsMatrix = left is object[][];
			object result;
			if (leftIsMatrix)
			{
				object[][] rightMatrix = null;
				bool rightIsMatrix = right is object[][];
				if (rightIsMatrix)
				{
					object[] operands = new object[]
					{
						left,
						right
					};
					// BroadcastArrays may hand back the same operands when their shapes already
					// agree.
					object[] broadcast = ArrayFormulaHelper.BroadcastArrays(operands);
					left = broadcast[0];
					right = broadcast[1];
					rightMatrix = (object[][])right;
				}
				object[][] leftMatrix = (object[][])left;
				// The output shape follows the left matrix. After broadcasting, the right matrix
				// has the same shape.
				int rowCount = leftMatrix.Length;
				int columnCount = leftMatrix[0].Length;
				object[][] output = new object[rowCount][];
				for (int i = 0; i < rowCount; i++)
				{
					output[i] = new object[columnCount];
					for (int j = 0; j < columnCount; j++)
					{
						output[i][j] = NumericFunctions.Mod((leftMatrix[i] == null) ? null : leftMatrix[i][j], (rightMatrix == null) ? right : ((rightMatrix[i] == null) ? null : rightMatrix[i][j]), settings);
					}
				}
				result = output;
			}
			else
			{
				// When the left operand is not a matrix, the right operand is taken to be one, and
				// its shape sets the output.
				object[][] rightValues = (object[][])right;
				int rowCount = rightValues.Length;
				int columnCount = rightValues[0].Length;
				object[][] output = new object[rowCount][];
				for (int k = 0; k < rowCount; k++)
				{
					output[k] = new object[columnCount];
					for (int l = 0; l < columnCount; l++)
					{
						output[k][l] = NumericFunctions.Mod(left, (rightValues[k] == null) ? null : rightValues[k][l], settings);
					}
				}
				result = output;
			}
			return result;
		}
	}
}
