/*
 * Worksheet function bodies that evaluate argument expressions against a CalcContext2.
 * AccumulateArguments and AccumulateRange feed every argument, cell by cell, into an IAggregator
 * and return its result, recursing into cells that calculate to ranges. EvaluateAggregate and
 * EvaluateSubtotal first choose the aggregator that gets fed. EvaluateElementwise multiplies
 * same-sized ranges cell by cell over the window their bounds share, then sums the products. The
 * remaining methods join text and look up pivot table data.
 */
using System;
using System.Text;
using Aspose.Cells;

namespace Formulas
{
	abstract class FunctionEvaluator2
	{
		/// <summary>
		/// Feeds arguments from index onward into the aggregator and returns GetResult, or the
		/// first error. An omitted argument is skipped when HandleBooleanReference(false) is true.
		/// Otherwise it is reported as one slot through AddCountArgument, and any non-null return
		/// from that ends the call.
		/// </summary>
		public static IExpression AccumulateArguments(IAggregator aggregator, IExpression[] arguments, CalcContext2 context, int index)
		{
			for (; index < arguments.Length; index++)
			{
				IExpression argument = arguments[index];
				if (argument == null)
				{
					if (aggregator.HandleBooleanReference(false))
					{
						continue;
					}

					argument = aggregator.AddCountArgument(context, false, 1);
					if (argument == null)
					{
						continue;
					}

					return argument;
				}

				// An Unknown mode is resolved in the context. Any mode other than Value marks the
				// values as coming from a reference, and the aggregator is told this with each
				// value.
				App.Calculation.ArgumentKind kind = argument.GetValueMode();
				if (kind == App.Calculation.ArgumentKind.Unknown)
				{
					kind = argument.GetValueModeIn(context);
				}

				bool fromReference = kind != App.Calculation.ArgumentKind.Value;
				// Outside array context, a non-reference, non-volatile argument is calculated once
				// and its result walked without evaluating cells again. Otherwise the argument's
				// own reference is walked, and cells that are not single values are calculated as
				// they are met.
				if (!context.InArrayContext && kind != App.Calculation.ArgumentKind.Reference && !argument.IsVolatile(context))
				{
					argument = argument.Calculate(context);
					if (argument == null)
					{
						if (aggregator.HandleBooleanReference(fromReference))
						{
							continue;
						}

						argument = aggregator.AddCountArgument(context, false, 1);
						if (argument == null)
						{
							continue;
						}

						return argument;
					}

					ICellIterator iterator = argument.CreateReference(context, false);
					argument = AccumulateRange(aggregator, iterator, context, fromReference, false);
					iterator.SetTransposed(true);
				}
				else
				{
					ICellIterator iterator = argument.CreateReference(context, false);
					argument = AccumulateRange(aggregator, iterator, context, fromReference, true);
					iterator.SetTransposed(true);
				}

				// Only error results end the loop; other non-null returns from the range walk are
				// ignored.
				if (argument != null && argument.GetValueCategory() == CalcResultType.Error)
				{
					return argument;
				}
			}

			return aggregator.GetResult();
		}

		/// <summary>
		/// When HandleBooleanArgument and HandleBooleanReference are both false, row and column
		/// track the next expected cell in row-major order. This lets gaps in the sparse iterator
		/// be reported to AddCountArgument by size. Returns the first error, or null.
		/// </summary>
		private static IExpression AccumulateRange(IAggregator aggregator, ICellIterator iterator, CalcContext2 context, bool fromReference, bool evaluateCells)
		{
			iterator.Reset();
			int rowCount = iterator.RowCount;
			int columnCount = iterator.ColumnCount;
			int row = 0;
			int column = 0;
			bool ignoresPositions = aggregator.HandleBooleanArgument(fromReference);
			while (iterator.MoveNext())
			{
				IExpression value;
				if (!ignoresPositions && !aggregator.HandleBooleanReference(fromReference))
				{
					int currentRow = iterator.CurrentRow();
					int currentColumn = iterator.CurrentColumn();
					// A gap is reported by its cell count. With 3 columns, expecting row 0 column
					// 1 and meeting row 1 column 2 gives 1*3 + 1 = 4 missing cells.
					if (currentRow != row || currentColumn != column)
					{
						value = aggregator.AddCountArgument(context, fromReference, (currentRow - row) * columnCount + (currentColumn - column));
						if (value != null && value.GetValueCategory() == CalcResultType.Error)
						{
							return value;
						}

						row = currentRow;
						column = currentColumn;
					}

					value = iterator.Current;
					// A cell that is not a single value is calculated. A range result is walked
					// recursively without further evaluation, and a null result counts as one
					// empty slot.
					if (evaluateCells && !value.IsSingleValue())
					{
						value = value.Calculate(context);
						if (value != null)
						{
							if (value.IsSingleValue())
							{
								value = aggregator.AddValue(value, context, fromReference);
							}
							else
							{
								ICellIterator nested = value.CreateReference(context, false);
								value = AccumulateRange(aggregator, nested, context, fromReference, false);
								nested.SetTransposed(true);
							}
						}
						else
						{
							value = aggregator.AddCountArgument(context, fromReference, 1);
						}
					}
					else
					{
						value = aggregator.AddValue(value.Dereference(context), context, fromReference);
					}

					if (value != null && value.GetValueCategory() == CalcResultType.Error)
					{
						return value;
					}

					column++;

					if (column >= columnCount)
					{
						row++;
						column = 0;
					}
				}
				else
				{
					// Position-free branch: gaps are not reported, and a cell that calculates to
					// null is skipped.
					value = iterator.Current;
					if (evaluateCells && !value.IsSingleValue())
					{
						value = value.Calculate(context);
						if (value == null)
						{
							continue;
						}

						if (value.IsSingleValue())
						{
							value = aggregator.AddValue(value, context, fromReference);
						}
						else
						{
							ICellIterator nested = value.CreateReference(context, false);
							value = AccumulateRange(aggregator, nested, context, fromReference, false);
							nested.SetTransposed(true);
						}
					}
					else
					{
						value = aggregator.AddValue(value.Dereference(context), context, fromReference);
					}

					if (value != null && value.GetValueCategory() == CalcResultType.Error)
					{
						return value;
					}
				}
			}

			// Cells after the last one met are reported too. With 2 rows and 3 columns, stopping
			// before row 1 column 1 leaves (2 - 1)*3 - 1 = 2 cells.
			if (!ignoresPositions && !aggregator.HandleBooleanReference(fromReference) && (row != rowCount || column != 0))
			{
				IExpression value = aggregator.AddCountArgument(context, fromReference, (((rowCount - row) * columnCount) - column));
				if (value != null && value.GetValueCategory() == CalcResultType.Error)
				{
					return value;
				}
			}

			return null;
		}

		/// <summary>
		/// Multiplies the arguments cell by cell and sums the products. A null or error argument,
		/// or one whose range is an error, ends the call at once. Arguments of different sizes give
		/// #VALUE!, but only after their cells are scanned for errors.
		/// </summary>
		public static IExpression EvaluateElementwise(IExpression[] arguments, CalcContext2 context)
		{
			// Outside a multi-cell array context, a copied context is switched to array mode with
			// a three-by-three area starting at the current cell. The caller's context is left
			// unchanged.
			if (!context.InArrayContext || context.ArrayArea.IsSingleCell())
			{
				context = new CalcContext2(context);
				context.InArrayContext = true;
				context.ArrayArea = CellArea.CreateCellArea(context.Row, context.Column, context.Row + 2, context.Column + 2);
			}

			ICellIterator[] iterators = new ICellIterator[arguments.Length];
			int rowCount = -1;
			int columnCount = -1;
			int firstRow = int.MaxValue;
			int firstColumn = int.MaxValue;
			int lastRow = -1;
			int lastColumn = -1;
			bool misaligned = false;
			bool invalid = false;
			int i;
			for (i = 0; i < arguments.Length; i++)
			{
				IExpression argument = arguments[i];
				if (argument == null)
				{
					for (int j = 0; j < i; j++)
					{
						iterators[j].SetTransposed(true);
					}

					return ValueError.Instance;
				}

				if (argument.GetValueCategory() == CalcResultType.Error)
				{
					for (int j = 0; j < i; j++)
					{
						iterators[j].SetTransposed(true);
					}

					return argument;
				}

				ICellIterator iterator = FormulaOperations.GetNodeAsRange(argument, context);
				if (iterator.Kind() == CalcResultType.Error)
				{
					for (int j = 0; j < i; j++)
					{
						iterators[j].SetTransposed(true);
					}

					return iterator.GetCell(0, 0);
				}

				iterators[i] = iterator;
				// The first range sets the sizes and the window. Each later range must have the
				// same row and column counts, and the window shrinks to the overlap of the MinRow,
				// MaxRow, MinColumn and MaxColumn bounds. Bounds that differ set misaligned unless
				// the window has become empty, and later walks then start from the window corner
				// with MoveTo.
				if (rowCount < 0)
				{
					rowCount = iterator.RowCount;
					columnCount = iterator.ColumnCount;
					firstRow = iterator.MinRow();
					lastRow = iterator.MaxRow();
					firstColumn = iterator.MinColumn();
					lastColumn = iterator.MaxColumn();
				}
				else if (rowCount == iterator.RowCount)
				{
					if (columnCount != iterator.ColumnCount)
					{
						invalid = true;
						continue;
					}
					// Once the window is empty, bounds are no longer compared; only the sizes are
					// checked.
					if (lastRow <= -1 || lastRow < firstRow || lastColumn < firstColumn)
					{
						continue;
					}
					if (iterator.MaxRow() > lastRow)
					{
						misaligned = true;
					}
					else if (iterator.MaxRow() < lastRow)
					{
						lastRow = iterator.MaxRow();
						if (lastRow < firstRow)
						{
							continue;
						}

						misaligned = true;
					}
					if (iterator.MinRow() < firstRow)
					{
						misaligned = true;
					}
					else if (iterator.MinRow() > firstRow)
					{
						firstRow = iterator.MinRow();
						if (firstRow > lastRow)
						{
							continue;
						}
						misaligned = true;
					}
					if (iterator.MaxColumn() > lastColumn)
					{
						misaligned = true;
					}
					else if (iterator.MaxColumn() < lastColumn)
					{
						lastColumn = iterator.MaxColumn();
						if (lastColumn < firstColumn)
						{
							continue;
						}
						misaligned = true;
					}
					if (iterator.MinColumn() < firstColumn)
					{
						misaligned = true;
					}
					else if (iterator.MinColumn() > firstColumn)
					{
						firstColumn = iterator.MinColumn();
						if (lastColumn >= firstColumn)
						{
							misaligned = true;
						}
					}
				}
				else
				{
					invalid = true;
				}
			}

			// A valid, non-empty window is multiplied and summed; otherwise the final loop only
			// scans for errors.
			if (!invalid && lastRow >= 0 && lastRow >= firstRow && lastColumn >= firstColumn)
			{
				// Single cells: a number multiplies the product. A non-number makes the product 0
				// when the argument is a reference, and #VALUE! otherwise, as an empty cell does.
				// An error cell is returned even after invalid is set.
				if (rowCount == 1 && columnCount == 1)
				{
					double product = 1.0;
					for (i = 0; i < iterators.Length; i++)
					{
						IExpression value = iterators[i].GetCell(0, 0);
						if (value != null)
						{
							value = value.Dereference(context);
						}
						if (value == null)
						{
							invalid = true;
						}
						else
						{
							if (value.GetValueCategory() == CalcResultType.Error)
							{
								return value;
							}
							if (!invalid)
							{
								if (value.GetValueCategory() == CalcResultType.Double)
								{
									product *= ((NumberValue)value).DoubleValue;
								}
								else if (arguments[i].GetValueMode() == App.Calculation.ArgumentKind.Reference)
								{
									product = 0.0;
								}
								else
								{
									invalid = true;
								}
							}
						}
					}

					if (invalid)
					{
						return ValueError.Instance;
					}
					if (product == 0.0)
					{
						return NumberValue.Zero;
					}
					return new NumberValue(product);
				}

				// A window of several rows and columns. rows[r] holds the running products of
				// window row r, with null standing for a row of zeros. The first range stores its
				// non-zero numbers, allocating a row only when needed. Each later range multiplies
				// into existing rows, so a null row stays zero.
				if (lastRow != firstRow && lastColumn != firstColumn)
				{
					double[][] rows = new double[lastRow - firstRow + 1][];
					columnCount = lastColumn - firstColumn + 1;
					double[] rowValues = null;
					bool multiply = false;
					bool rowIsZero = true;
					for (int k = 0; k < iterators.Length; k++)
					{
						ICellIterator iterator = iterators[k];
						// A range with no cell left to visit (none at or after the window corner
						// when misaligned) makes every product zero, so all rows are cleared.
						if (misaligned)
						{
							if (!iterator.MoveTo(firstRow, firstColumn))
							{
								iterator.SetTransposed(true);
								multiply = true;
								App.Helpers.ArrayDimensionHelper.Fill(rows, 0, rows.Length, null);
								continue;
							}
						}
						else
						{
							iterator.Reset();
							if (!iterator.MoveNext())
							{
								iterator.SetTransposed(true);
								multiply = true;
								App.Helpers.ArrayDimensionHelper.Fill(rows, 0, rows.Length, null);
								continue;
							}
						}

						int rowIndex = 0;
						int nextColumn = 0;
						if (multiply)
						{
							rowValues = rows[0];
						}

						rowIsZero = true;
						while (true)
						{
							int currentRow = iterator.CurrentRow() - firstRow;
							// Moving past a row finishes it: a row whose products all came out
							// zero is dropped, and otherwise its trailing columns are zeroed.
							// Skipped rows are dropped, and a jump below the window clears the
							// rest and ends this range.
							if (currentRow > rowIndex)
							{
								if (rowValues != null)
								{
									if (rowIsZero)
									{
										rows[rowIndex] = null;
									}
									else if (nextColumn < columnCount)
									{
										App.Helpers.ArrayDimensionHelper.Fill(rowValues, nextColumn, columnCount, 0.0);
									}
									rowValues = null;
								}
								rowIndex++;
								if (currentRow > rowIndex)
								{
									if (currentRow >= rows.Length)
									{
										App.Helpers.ArrayDimensionHelper.Fill(rows, rowIndex, rows.Length, null);
										rowIndex = currentRow;
										break;
									}

									App.Helpers.ArrayDimensionHelper.Fill(rows, rowIndex, currentRow, null);
									rowIndex = currentRow;
								}
								if (multiply)
								{
									rowValues = rows[rowIndex];
								}

								nextColumn = 0;
								rowIsZero = true;
							}

							int column = iterator.CurrentColumn() - firstColumn;
							// A cell right of the window finishes the row the same way and moves
							// to the start of the next window row.
							if (column >= columnCount)
							{
								if (rowValues != null)
								{
									if (rowIsZero)
									{
										rows[rowIndex] = null;
									}
									else
									{
										App.Helpers.ArrayDimensionHelper.Fill(rowValues, nextColumn, columnCount, 0.0);
									}
									rowValues = null;
								}

								if (!iterator.MoveTo(rowIndex + 1 + firstRow, firstColumn))
								{
									break;
								}

								continue;
							}

							// When multiplying, columns with no cell in this range get a zero
							// product.
							if (rowValues != null && column > nextColumn)
							{
								App.Helpers.ArrayDimensionHelper.Fill(rowValues, nextColumn, column, 0.0);
							}

							nextColumn = column + 1;
							IExpression value = iterator.Current.Dereference(context);
							if (value == null)
							{
								// An empty or non-number cell zeroes the product when multiplying.
								// In the first range it just leaves the slot zero or the row
								// unallocated.
								if (multiply && rowValues != null)
								{
									rowValues[column] = 0.0;
								}
							}
							else
							{
								if (value.GetValueCategory() == CalcResultType.Error)
								{
									for (int j = k; j < iterators.Length; j++)
									{
										iterators[j].SetTransposed(true);
									}

									return value;
								}
								if (value.GetValueCategory() == CalcResultType.Double)
								{
									if (multiply)
									{
										if (rowValues != null)
										{
											rowValues[column] *= ((NumberValue)value).DoubleValue;
											if (rowIsZero && rowValues[column] != 0.0)
											{
												rowIsZero = false;
											}
										}
									}
									else
									{
										double number = ((NumberValue)value).DoubleValue;
										if (number != 0.0)
										{
											if (rowValues == null)
											{
												rowValues = new double[columnCount];
												rows[rowIndex] = rowValues;
											}

											rowValues[column] = number;
											rowIsZero = false;
										}
									}
								}
								else if (multiply && rowValues != null)
								{
									rowValues[column] = 0.0;
								}
							}

							// A misaligned range can extend right of the window, so after the last
							// window column it jumps to the next row. It stops after the last
							// window row.
							if (misaligned && nextColumn == columnCount)
							{
								if (rowIndex == rows.Length - 1)
								{
									break;
								}

								if (iterator.MoveTo(rowIndex + 1 + firstRow, firstColumn))
								{
									continue;
								}

								break;
							}

							if (!iterator.MoveNext())
							{
								break;
							}
						}

						// Every range after the first multiplies. The tail of the current row is
						// zeroed, and rows below the last one reached are dropped.
						iterator.SetTransposed(true);
						multiply = true;
						if (rowValues != null && nextColumn < columnCount)
						{
							App.Helpers.ArrayDimensionHelper.Fill(rowValues, nextColumn, columnCount, 0.0);
						}
						rowIndex++;
						if (rowIndex < rows.Length)
						{
							App.Helpers.ArrayDimensionHelper.Fill(rows, rowIndex, rows.Length, null);
						}
					}

					double sum = 0.0;
					i = 0;
					while (i < rows.Length)
					{
						if (rows[i] != null)
						{
							sum += StatisticsMath.Sum(rows[i], 0, columnCount);
						}
						i++;
					}

					return new NumberValue(sum);
				}

				// A window one row or one column wide. values runs along rows if the window spans
				// more than one row, otherwise along columns. Each range is cut to that row or
				// column; the first assigns, later ones multiply, and gaps and non-numbers give
				// zero.
				bool alongRows;
				double[] values = new double[(alongRows = (lastRow != firstRow)) ? (lastRow - firstRow + 1) : (lastColumn - firstColumn + 1)];
				bool multiplyValues = false;
				for (int n = 0; n < iterators.Length; n++)
				{
					ICellIterator iterator;
					if (alongRows)
					{
						iterator = iterators[n].GetColumn(firstColumn);
					}
					else
					{
						iterator = iterators[n].GetRow(firstRow);
					}
					int next = 0;
					if (misaligned)
					{
						if (alongRows)
						{
							if (!iterator.MoveTo(firstRow, 0))
							{
								iterators[n].SetTransposed(true);
								multiplyValues = true;
								App.Helpers.ArrayDimensionHelper.Fill(values, 0, values.Length, 0.0);
								continue;
							}
						}
						else if (!iterator.MoveTo(0, firstColumn))
						{
							iterators[n].SetTransposed(true);
							multiplyValues = true;
							App.Helpers.ArrayDimensionHelper.Fill(values, 0, values.Length, 0.0);
							continue;
						}
					}
					else
					{
						iterator.Reset();
						if (!iterator.MoveNext())
						{
							iterators[n].SetTransposed(true);
							multiplyValues = true;
							App.Helpers.ArrayDimensionHelper.Fill(values, 0, values.Length, 0.0);
							continue;
						}
					}

					while (true)
					{
						int position;
						if (alongRows)
						{
							position = iterator.CurrentRow() - firstRow;
						}
						else
						{
							position = iterator.CurrentColumn() - firstColumn;
						}
						// A misaligned range may run past the window, and that ends its walk.
						if (misaligned && position >= values.Length)
						{
							break;
						}

						if (multiplyValues && position > next)
						{
							App.Helpers.ArrayDimensionHelper.Fill(values, next, position, 0.0);
						}
						IExpression value = iterator.Current.Dereference(context);
						if (value == null)
						{
							if (multiplyValues)
							{
								values[position] = 0.0;
							}
						}
						else
						{
							if (value.GetValueCategory() == CalcResultType.Error)
							{
								for (int j = n; j < iterators.Length; j++)
								{
									iterators[j].SetTransposed(true);
								}

								return value;
							}
							if (value.GetValueCategory() == CalcResultType.Double)
							{
								if (multiplyValues)
								{
									values[position] *= ((NumberValue)value).DoubleValue;
								}
								else
								{
									values[position] = ((NumberValue)value).DoubleValue;
								}
							}
							else if (multiplyValues)
							{
								values[position] = 0.0;
							}
						}

						next = position + 1;
						if (next == values.Length)
						{
							break;
						}

						if (!iterator.MoveNext())
						{
							break;
						}
					}

					if (multiplyValues && next < values.Length)
					{
						App.Helpers.ArrayDimensionHelper.Fill(values, next, values.Length, 0.0);
					}
					iterators[n].SetTransposed(true);
					multiplyValues = true;
				}

				return new NumberValue(StatisticsMath.Sum(values, 0, values.Length));
			}

			// Invalid sizes or an empty window: every cell is still scanned so that an error in
			// any argument wins over #VALUE! or 0.
			i = 0;
			while (i < iterators.Length)
			{
				ICellIterator iterator = iterators[i];
				iterator.Reset();
				while (iterator.MoveNext())
				{
					IExpression value = iterator.Current.Dereference(context);
					if (value != null && value.GetValueCategory() == CalcResultType.Error)
					{
						for (int j = i; j < iterators.Length; j++)
						{
							iterators[j].SetTransposed(true);
						}

						return value;
					}
				}

				iterator.SetTransposed(true);
				i++;
			}

			if (invalid)
			{
				return ValueError.Instance;
			}

			return NumberValue.Zero;
		}

		/// <summary>
		/// The first argument chooses the aggregator. Omitted, calculating to nothing, or zero
		/// gives SumAggregator2, and a non-zero number x gives PowerSeriesAccumulator(x). An error
		/// is returned and a non-number gives #VALUE!. The arguments from index 1 on go through
		/// AccumulateArguments.
		/// </summary>
		public static IExpression EvaluateAggregate(IExpression[] arguments, CalcContext2 context)
		{
			IAggregator aggregator = null;
			if (arguments[0] != null)
			{
				IExpression value = arguments[0].Calculate(context);
				if (value == null)
				{
					value = NumberValue.Zero;
				}
				if (value.GetValueCategory() == CalcResultType.Error)
				{
					return value;
				}

				NumberValue number = value.GetNumberValue(context, CalculationMode.Number);
				if (number == null)
				{
					return ValueError.Instance;
				}

				if (number.DoubleValue != 0.0)
				{
					aggregator = new PowerSeriesAccumulator(number.DoubleValue);
				}
			}

			if (aggregator == null)
			{
				aggregator = new SumAggregator2();
			}

			return AccumulateArguments(aggregator, arguments, context, 1);
		}

		/// <summary>
		/// The first argument, read into numbers[0] by CollectNumbers, picks the aggregator after
		/// truncation to int, so 9.7 acts as 9. Each code n from 1 to 11 and n + 100 select the
		/// same aggregator, and any other code gives #VALUE!.
		/// </summary>
		public static IExpression EvaluateSubtotal(IExpression[] arguments, CalcContext2 context)
		{
			double[] numbers = new double[1];
			IExpression result = FormulaOperations.CollectNumbers(arguments, context, 0, numbers, CalculationMode.Number);
			if (result != null)
			{
				return result;
			}

			IAggregator aggregator = null;
			switch ((int)numbers[0])
			{
			case 1:
			case 101:
				aggregator = new AverageAggregator(false);
				break;
			case 2:
			case 102:
				aggregator = new SkipCounter(false);
				break;
			case 3:
			case 103:
				aggregator = new SkipCounter(true);
				break;
			case 4:
			case 104:
				aggregator = new MaxAggregator(false);
				break;
			case 5:
			case 105:
				aggregator = new MinAggregator(false);
				break;
			case 6:
			case 106:
				aggregator = new ProductAggregator();
				break;
			case 7:
			case 107:
				aggregator = new OrderStatisticAccumulator(10, FunctionId.StDev);
				break;
			case 8:
			case 108:
				aggregator = new OrderStatisticAccumulator(10, FunctionId.StDevP);
				break;
			case 9:
			case 109:
				aggregator = new SumAggregator2();
				break;
			case 10:
			case 110:
				aggregator = new VarianceAccumulator(false, false);
				break;
			case 11:
			case 111:
				aggregator = new VarianceAccumulator(true, false);
				break;
			default:
				return ValueError.Instance;
			}

			for (int i = 1; i < arguments.Length; i++)
			{
				IExpression argument = arguments[i];
				if (argument != null)
				{
					argument = argument.Calculate(context);
					if (argument != null)
					{
						// A result that is not Standard is logged when logging is on and is
						// otherwise ignored.
						if (argument.GetValueCategory() != CalcResultType.Standard)
						{
							if (App.Helpers.ExceptionHelper.IsLogEnabled())
							{
								App.Helpers.ExceptionHelper.Log("Unexpected parameter for SUBTOTAL: expected Reference but was " + argument);
							}
						}
						else
						{
							RangeValue range = (RangeValue)argument;
							App.Formatting.Tokens.CompositeKey key = range.GetReferenceSpan(context);
							Aspose.Cells.Cells cells = null;
							// A reference span must be valid (else #REF!) and have Minor equal to
							// Revision (else #VALUE!). A sheet of this book is visited through its
							// Cells, while another book leaves cells null and falls back to
							// walking the reference. With no key, the current sheet is used.
							if (key != null)
							{
								if (range.IsInvalidSpan(key, context))
								{
									return RefErrorValue.Instance;
								}

								if (key.Minor != key.Revision)
								{
									return ValueError.Instance;
								}
								if (key.Major == context.GetBookIndex())
								{
									cells = context.Worksheets[key.Minor].Cells;
								}
							}
							else
							{
								cells = context.Cells;
							}

							if (cells != null)
							{
								AreaToken area = range.Area();
								WorksheetFunctionAdapter visitor = new WorksheetFunctionAdapter(context, cells.GetWorksheet(), aggregator);
								// The visitor wraps the shared aggregator, so values from every
								// range argument add up into one result.
								cells.ProcessArea(area.GetCellArea(), area.StartRow, area.StartColumn, visitor, false, true);
								if (visitor.HasResult() && visitor.GetResult().GetValueCategory() == CalcResultType.Error)
								{
									return visitor.GetResult();
								}
							}
							else
							{
								ICellIterator iterator = range.CreateReference(context, false);
								iterator.Reset();
								while (iterator.MoveNext())
								{
									IExpression value = aggregator.AddValue(iterator.Current, context, true);
									if (value != null && value.GetValueCategory() == CalcResultType.Error)
									{
										iterator.SetTransposed(true);
										return value;
									}
								}

								iterator.SetTransposed(true);
							}
						}
					}
				}
			}

			return aggregator.GetResult();
		}

		/// <summary>
		/// Dereferences each argument and appends its text form. Omitted arguments or ones that
		/// dereference to null add nothing. The first error is returned, and an argument with no
		/// text form gives #VALUE!.
		/// </summary>
		public static IExpression EvaluateConcatenate(IExpression[] arguments, CalcContext2 context)
		{
			StringBuilder stringBuilder = new StringBuilder();
			for (int i = 0; i < arguments.Length; i++)
			{
				IExpression argument = arguments[i];
				if (argument != null)
				{
					argument = argument.Dereference(context);
					if (argument != null)
					{
						if (argument.GetValueCategory() == CalcResultType.Error)
						{
							return argument;
						}

						ResultKind text = argument.GetResultKind(context);
						if (text == null)
						{
							return ValueError.Instance;
						}

						stringBuilder.Append(text.StringValue);
					}
				}
			}
			return new ResultKind(stringBuilder.ToString());
		}

		/// <summary>
		/// The first argument, read by CollectStrings, supplies the name. The second must calculate
		/// to a range, whose top-left cell anchors the lookup. All arguments are passed on to
		/// GetPivotData.
		/// </summary>
		public static IExpression EvaluatePivotData(IExpression[] arguments, CalcContext2 context)
		{
			string[] names = new string[1];
			IExpression value = FormulaOperations.CollectStrings(arguments, context, 0, names);
			if (value != null)
			{
				return value;
			}

			if (names[0] == null)
			{
				return ValueError.Instance;
			}

			value = arguments[1];
			if (value != null)
			{
				value = value.Calculate(context);
			}

			if (value == null)
			{
				return ValueError.Instance;
			}

			switch (value.GetValueCategory())
			{
			case CalcResultType.Standard:
			{
				AreaToken area = ((RangeValue)value).Area();
				Aspose.Cells.Worksheet worksheet = context.Sheet;
				// A range with a sheet key must be in this book, have Minor equal to Revision and
				// index an existing worksheet; otherwise the result is #REF!.
				if (area.GetSheetKey() != null)
				{
					App.Formatting.Tokens.CompositeKey key = area.GetSheetKey();
					Aspose.Cells.WorksheetCollection worksheets = context.Worksheets;
					if (key.Major == context.GetBookIndex() && key.Minor == key.Revision && key.Minor < worksheets.Count)
					{
						worksheet = worksheets[(int)key.Minor];
					}
					else
					{
						return RefErrorValue.Instance;
					}
				}

				return worksheet.PivotTables.GetPivotData(area.StartRow, area.StartColumn, names[0], arguments, context);
			}

			case CalcResultType.Error:
				return value;

			default:
				return ValueError.Instance;
			}
		}
	}
}
