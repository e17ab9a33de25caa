using System;
using System.Collections;
using System.Text;
using App.Calculation;

namespace Formulas
{
	/// <summary>
	/// A function call: the function, its arguments and the argument kind its token asks for.
	/// Calculate routes the call by FunctionId to the function library.
	/// </summary>
	internal partial class CompositeExpression : ValueBase
	{
		private ArgumentKind kind;

		private FunctionInfo function;

		private IExpression[] arguments = new IExpression[0];

		internal CompositeExpression(ArgumentKind kind, FunctionInfo function)
		{
			this.kind = kind;
			this.function = function;
		}

		internal CompositeExpression(ArgumentKind kind, FunctionInfo function, IExpression[] arguments) : this(kind, function)
		{
			this.arguments = arguments;
		}

		internal FunctionInfo Function
		{
			get
			{
				return this.function;
			}
		}

		internal void SetArguments(IExpression[] arguments)
		{
			this.arguments = arguments;
		}

		public override CalcResultType GetValueCategory()
		{
			return CalcResultType.Composite;
		}

		public override byte GetTypeCode()
		{
			return 34;
		}

		public override object GetRawValue()
		{
			return null;
		}

		public override ArgumentKind GetValueMode()
		{
			return this.kind;
		}

		public override void ToString(StringBuilder builder, CalcContext2 context)
		{
			builder.Append(this.function.Name).Append('(');
			for (int i = 0; i < this.arguments.Length; i++)
			{
				if (i > 0)
				{
					builder.Append(',');
				}
				if (this.arguments[i] != null)
				{
					this.arguments[i].ToString(builder, context);
				}
			}
			builder.Append(')');
		}
		/// <summary>
		/// A call that gives a reference (OFFSET, INDEX, INDIRECT ...) is walked through the cells
		/// of its result.
		/// </summary>
		public override ICellIterator CreateReference(CalcContext2 context, bool flag)
		{
			ICellIterator lifted = this.Lift(context);
			if (lifted != null)
			{
				return lifted;
			}
			IExpression result = this.Calculate(context);
			return result == null || result == this ? base.CreateReference(context, flag) : result.CreateReference(context, flag);
		}

		/// <summary>
		/// The value of the call: its result, dereferenced when it is a reference.
		/// </summary>
		public override IExpression Dereference(CalcContext2 context)
		{
			IExpression result = this.Calculate(context);
			return result == null || result == this ? result : result.Dereference(context);
		}

		/// <summary>
		/// In an array formula, or where an argument is an array, a function that takes a value
		/// where a range stands is called on each of its cells: a call of one argument through
		/// FunctionApplicationView, of two through BinaryExpression, of more through
		/// FunctionCallNode; the other arguments go to each call whole. Null when no argument is
		/// a range to walk.
		/// </summary>
		private ICellIterator Lift(CalcContext2 context)
		{
			ICellIterator[] ranges = new ICellIterator[this.arguments.Length];
			bool lifted = false;
			// IF and CHOOSE give back one of their arguments: that too is taken cell by cell.
			bool choice = this.function.Index == FunctionId.If || this.function.Index == FunctionId.Choose;
			for (int i = 0; i < ranges.Length; i++)
			{
				IExpression argument = this.arguments[i];
				if (argument != null && (choice || this.function.ParameterSpec().GetOddKind(i) == ArgumentKind.Value) && (context.InArrayContext || argument.GetValueMode() == ArgumentKind.Array))
				{
					ranges[i] = argument.CreateReference(context, false);
					lifted |= !ranges[i].IsDegenerate();
				}
			}
			if (!lifted)
			{
				return null;
			}
			for (int i = 0; i < ranges.Length; i++)
			{
				if (this.arguments[i] != null && (ranges[i] == null || ranges[i].IsDegenerate()))
				{
					ranges[i] = new SingleValueReference(this.arguments[i]);
				}
			}
			if (ranges.Length == 1)
			{
				return new FunctionApplicationView(this, context, ranges[0]);
			}
			return ranges.Length == 2 ? (ICellIterator)new BinaryExpression(this, context, ranges[0], ranges[1]) : new FunctionCallNode(this, context, ranges);
		}

		/// <summary>
		/// Routes the call by its function to the function library. A function the library does
		/// not know goes to the custom function the calculation was given; without one it is
		/// #NAME?.
		/// </summary>
		public override IExpression Calculate(CalcContext2 context)
		{
			IExpression[] args = this.arguments;
			FunctionId id = this.function.Index;
			switch (id)
			{
			case FunctionId.const_65:
			case FunctionId.const_66:
			case FunctionId.const_15:
			case FunctionId.const_16:
			case FunctionId.const_17:
			case FunctionId.const_18:
			case FunctionId.const_20:
			case FunctionId.const_21:
			case FunctionId.const_22:
			case FunctionId.const_23:
			case FunctionId.const_24:
			case FunctionId.const_25:
			case FunctionId.const_26:
			case FunctionId.const_27:
			case FunctionId.const_39:
			case FunctionId.const_110:
			case FunctionId.const_96:
			case FunctionId.const_97:
			case FunctionId.const_98:
			case FunctionId.const_183:
			case FunctionId.const_142:
			case FunctionId.const_224:
			case FunctionId.const_225:
			case FunctionId.const_226:
			case FunctionId.const_227:
			case FunctionId.const_228:
			case FunctionId.const_276:
			case FunctionId.const_229:
			case FunctionId.const_209:
			case FunctionId.const_210:
			case FunctionId.const_141:
			case FunctionId.const_290:
			case FunctionId.const_334:
			case FunctionId.const_335:
			case FunctionId.const_329:
			case FunctionId.const_325:
			case FunctionId.const_264:
			case FunctionId.const_267:
			case FunctionId.const_268:
			case FunctionId.const_269:
			case FunctionId.const_270:
			case FunctionId.const_271:
			case FunctionId.const_272:
			case FunctionId.const_274:
			case FunctionId.const_275:
			case FunctionId.const_277:
			case FunctionId.const_278:
			case FunctionId.const_280:
			case FunctionId.const_281:
			case FunctionId.const_282:
			case FunctionId.const_283:
			case FunctionId.const_284:
			case FunctionId.const_285:
			case FunctionId.const_287:
			case FunctionId.const_288:
			case FunctionId.const_289:
			case FunctionId.const_291:
			case FunctionId.const_292:
			case FunctionId.const_294:
			case FunctionId.const_416:
			case FunctionId.const_407:
			case FunctionId.const_408:
			case FunctionId.const_409:
			case FunctionId.const_412:
			case FunctionId.const_413:
			case FunctionId.const_414:
			case FunctionId.const_417:
			case FunctionId.const_418:
			case FunctionId.const_419:
			case FunctionId.const_420:
			case FunctionId.const_342:
			case FunctionId.const_456:
			case FunctionId.const_435:
			case FunctionId.const_436:
			case FunctionId.const_437:
			case FunctionId.const_438:
				return FormulaFunctions.EvaluateMathFunction(id, args, context, CalculationMode.Numeric, args.Length);
			case FunctionId.const_13:
			case FunctionId.const_201:
			case FunctionId.const_108:
			case FunctionId.const_14:
			case FunctionId.const_56:
			case FunctionId.const_57:
			case FunctionId.const_58:
			case FunctionId.const_59:
			case FunctionId.const_60:
			case FunctionId.const_166:
			case FunctionId.const_167:
			case FunctionId.const_196:
			case FunctionId.const_263:
			case FunctionId.const_265:
			case FunctionId.const_143:
			case FunctionId.const_217:
			case FunctionId.const_242:
			case FunctionId.const_379:
			case FunctionId.const_380:
			case FunctionId.const_381:
			case FunctionId.const_403:
			case FunctionId.const_415:
			case FunctionId.const_410:
			case FunctionId.const_411:
				return FunctionEvaluator.EvaluateNumeric(this, args, context, args.Length, CalculationMode.Numeric);
			case FunctionId.const_214:
				// ADDRESS: only row, column and the absolute mode are numbers.
				return FunctionEvaluator.EvaluateNumeric(this, args, context, 3, CalculationMode.Numeric);
			case FunctionId.const_273:
			case FunctionId.const_266:
			case FunctionId.const_293:
			case FunctionId.const_295:
			case FunctionId.const_286:
			case FunctionId.const_279:
				return FormulaFunctions.EvaluateDistribution(id, args, context, CalculationMode.Numeric, args.Length - 1);
			case FunctionId.const_161:
			case FunctionId.const_111:
			case FunctionId.const_112:
			case FunctionId.const_113:
			case FunctionId.const_116:
			case FunctionId.const_117:
			case FunctionId.const_120:
			case FunctionId.const_32:
			case FunctionId.const_384:
			case FunctionId.const_385:
			case FunctionId.const_377:
			case FunctionId.const_208:
				return FormulaFunctions.EvaluateTextFunction(id, args, context, args.Length);
			case FunctionId.const_388:
			case FunctionId.const_389:
			case FunctionId.const_391:
			case FunctionId.const_392:
			case FunctionId.const_393:
			case FunctionId.const_394:
			case FunctionId.const_395:
			case FunctionId.const_396:
			case FunctionId.const_397:
			case FunctionId.const_398:
			case FunctionId.const_399:
			case FunctionId.const_400:
			case FunctionId.const_401:
			case FunctionId.const_402:
				return FormulaFunctions.EvaluateComplexFunction(id, args, context, args.Length);
			case FunctionId.const_430:
			case FunctionId.const_431:
			case FunctionId.const_432:
				return FormulaFunctions.EvaluateDateFinance(id, args, context);
			case FunctionId.const_439:
			case FunctionId.const_440:
				return FormulaFunctions.EvaluateBondFinance(id, args, context);
			case FunctionId.const_423:
			case FunctionId.const_424:
			case FunctionId.const_452:
			case FunctionId.const_453:
				return FunctionEvaluator.EvaluateDateBased(id, args, context, 3, 5, CalculationMode.Numeric);
			case FunctionId.const_425:
			case FunctionId.const_426:
			case FunctionId.const_427:
			case FunctionId.const_428:
			case FunctionId.const_429:
			case FunctionId.const_433:
			case FunctionId.const_434:
			case FunctionId.const_444:
			case FunctionId.const_445:
			case FunctionId.const_446:
			case FunctionId.const_447:
			case FunctionId.const_448:
			case FunctionId.const_449:
			case FunctionId.const_450:
			case FunctionId.const_451:
			case FunctionId.const_462:
				return FunctionEvaluator.EvaluateDateBased(id, args, context, 2, 5, CalculationMode.Numeric);
			case FunctionId.const_454:
			case FunctionId.const_455:
				return FunctionEvaluator.EvaluateDateBased(id, args, context, 4, 5, CalculationMode.Numeric);
			case FunctionId.const_461:
				return FunctionEvaluator.EvaluateDateBased(id, args, context, 3, 4, CalculationMode.Numeric);
			case FunctionId.const_458:
			case FunctionId.const_459:
				return FunctionEvaluator.EvaluateDateSchedule(id, args, context, 1, 2, 4, CalculationMode.Numeric);
			case FunctionId.Indirect:
				return FunctionEvaluator.EvaluateText(id, args, context, 1);
			case FunctionId.Hyperlink:
				return FunctionEvaluator.EvaluateText(id, args, context, 2);
			case FunctionId.Offset:
				return FunctionEvaluator.EvaluateOffset(this.kind, args, context);
			case FunctionId.Cell:
				return FunctionEvaluator.EvaluateCellInfo(args, context);
			case FunctionId.Npv:
				return FunctionEvaluator2.EvaluateAggregate(args, context);
			case FunctionId.GetPivotData:
				return FunctionEvaluator2.EvaluatePivotData(args, context);
			case FunctionId.Areas:
				return FormulaFunctions.EvaluateSumOfValues(args[0], context);
			case FunctionId.T:
				return FormulaFunctions.EvaluateTextValue(args[0], context);
			case FunctionId.N:
				return FormulaFunctions.EvaluateNumberValue(args[0], context);
			case FunctionId.Choose:
				return FormulaFunctions.EvaluateMathFunction(id, args, context, CalculationMode.Numeric, 1);
			case FunctionId.If:
				return FunctionEvaluator.EvaluateChoose(args, context);
			case FunctionId.IsNa:
			case FunctionId.IsError:
			case FunctionId.IsRef:
			case FunctionId.IsErr:
			case FunctionId.IsText:
			case FunctionId.IsNumber:
			case FunctionId.IsBlank:
			case FunctionId.IsLogical:
				return FormulaFunctions.EvaluateIsCheck(id, args[0], context);
			case FunctionId.ImPower:
				return FormulaFunctions.EvaluateComplexPower(args, context);
			case FunctionId.Search:
			case FunctionId.SearchB:
			case FunctionId.Find:
			case FunctionId.FindB:
				return FunctionEvaluator.EvaluateStringSearch(id, args, context, 2, 1, CalculationMode.Numeric);
			case FunctionId.Substitute:
				return FunctionEvaluator.EvaluateStringSearch(id, args, context, 3, 1, CalculationMode.Numeric);
			case FunctionId.Left:
			case FunctionId.Right:
			case FunctionId.LeftB:
			case FunctionId.RightB:
			case FunctionId.Oct2Bin:
			case FunctionId.Oct2Hex:
			case FunctionId.Bin2Oct:
			case FunctionId.Bin2Hex:
			case FunctionId.Hex2Bin:
			case FunctionId.Hex2Oct:
				return FunctionEvaluator.EvaluateStringSearch(id, args, context, 1, 1, CalculationMode.Numeric);
			case FunctionId.Mid:
			case FunctionId.MidB:
				return FormulaFunctions.EvaluateSubstringFunction(id, args, context, 1, 2, CalculationMode.Numeric);
			case FunctionId.Rept:
				return FormulaFunctions.EvaluateSubstringFunction(id, args, context, 1, 1, CalculationMode.Numeric);
			case FunctionId.Replace:
			case FunctionId.ReplaceB:
				return FormulaFunctions.EvaluateSubstringFunction(id, args, context, 1, 2, CalculationMode.Numeric);
			case FunctionId.DateValue:
			case FunctionId.TimeValue:
				return FormulaFunctions.EvaluateTruncation(id, args[0], context);
			case FunctionId.Sum:
				return FunctionEvaluator2.AccumulateArguments(new SumAggregator2(), args, context, 0);
			case FunctionId.Average:
				return FunctionEvaluator2.AccumulateArguments(new AverageAggregator(false), args, context, 0);
			case FunctionId.Min:
				return FunctionEvaluator2.AccumulateArguments(new MinAggregator(false), args, context, 0);
			case FunctionId.Max:
				return FunctionEvaluator2.AccumulateArguments(new MaxAggregator(false), args, context, 0);
			case FunctionId.Product:
				return FunctionEvaluator2.AccumulateArguments(new ProductAggregator(), args, context, 0);
			case FunctionId.SumSq:
				return FunctionEvaluator2.AccumulateArguments(new SumOfSquaresAggregator(), args, context, 0);
			case FunctionId.GeoMean:
				return FunctionEvaluator2.AccumulateArguments(new GeometricMeanAggregator(), args, context, 0);
			case FunctionId.HarMean:
				return FunctionEvaluator2.AccumulateArguments(new HarmonicMeanAggregator(), args, context, 0);
			case FunctionId.Gcd:
				return FunctionEvaluator2.AccumulateArguments(new GcdAggregator(), args, context, 0);
			case FunctionId.Multinomial:
				return FunctionEvaluator2.AccumulateArguments(new MultinomialAggregator(), args, context, 0);
			case FunctionId.Count:
				return FunctionEvaluator2.AccumulateArguments(new SkipCounter(false), args, context, 0);
			case FunctionId.CountA:
				return FunctionEvaluator2.AccumulateArguments(new SkipCounter(true), args, context, 0);
			case FunctionId.AverageA:
				return FunctionEvaluator2.AccumulateArguments(new AverageAggregator(true), args, context, 0);
			case FunctionId.MinA:
				return FunctionEvaluator2.AccumulateArguments(new MinAggregator(true), args, context, 0);
			case FunctionId.MaxA:
				return FunctionEvaluator2.AccumulateArguments(new MaxAggregator(true), args, context, 0);
			case FunctionId.Lcm:
				return FunctionEvaluator2.AccumulateArguments(new ProductAccumulator(), args, context, 0);
			case FunctionId.Var:
				return FunctionEvaluator2.AccumulateArguments(new VarianceAccumulator(false, false), args, context, 0);
			case FunctionId.VarA:
				return FunctionEvaluator2.AccumulateArguments(new VarianceAccumulator(false, true), args, context, 0);
			case FunctionId.VarPA:
				return FunctionEvaluator2.AccumulateArguments(new VarianceAccumulator(true, true), args, context, 0);
			case FunctionId.VarP:
				return FunctionEvaluator2.AccumulateArguments(new VarianceAccumulator(true, false), args, context, 0);
			case FunctionId.StDev:
			case FunctionId.StDevP:
			case FunctionId.Median:
			case FunctionId.AveDev:
			case FunctionId.DevSq:
			case FunctionId.Kurt:
			case FunctionId.Skew:
			case FunctionId.StDevA:
			case FunctionId.StDevPA:
				return FunctionEvaluator2.AccumulateArguments(new OrderStatisticAccumulator(16, id), args, context, 0);
			case FunctionId.SumProduct:
				return FunctionEvaluator2.EvaluateElementwise(args, context);
			case FunctionId.Subtotal:
				return FunctionEvaluator2.EvaluateSubtotal(args, context);
			case FunctionId.Concatenate:
				return FunctionEvaluator2.EvaluateConcatenate(args, context);
			case FunctionId.CountIf:
				return new CountAggregator(context, new OperatorBase[] { FormulaOperations.BuildCriteria(args[1], context) }).Process(new ICellIterator[] { FormulaOperations.GetNodeAsRange(args[0], context) }, new bool[1]);
			case FunctionId.SumIf:
			case FunctionId.AverageIf:
			{
				ICellIterator range = FormulaOperations.GetNodeAsRange(args[0], context);
				ICellIterator sumRange = FormulaOperations.GetNodeAsRange(args.Length > 2 && args[2] != null ? args[2] : args[0], context);
				return new SumAggregator(context, new OperatorBase[] { FormulaOperations.BuildCriteria(args[1], context) }, id == FunctionId.AverageIf).Process(new ICellIterator[] { sumRange, range }, new bool[2]);
			}
			case FunctionId.CountIfs:
			case FunctionId.SumIfs:
			case FunctionId.AverageIfs:
				return CompositeExpression.CalculateIfs(id, args, context);
			case FunctionId.VLookup:
				return LookupFunctions.EvaluateLookupValue(args, context, true);
			case FunctionId.HLookup:
				return LookupFunctions.EvaluateLookupValue(args, context, false);
			case FunctionId.Match:
				return LookupFunctions.EvaluateMatchPosition(args, context);
			case FunctionId.Index:
				return FunctionEvaluator.EvaluateIndex(this.kind, args, context);
			case FunctionId.Lookup:
				return LookupFunctions.EvaluateIndex(args, context);
			case FunctionId.Slope:
			case FunctionId.Intercept:
			case FunctionId.Forecast:
			{
				int first = id == FunctionId.Forecast ? 1 : 0;
				ICellIterator knownY = FormulaOperations.GetNodeAsRange(args[first], context);
				return RegressionStatistics.LinearFit(id, first == 1 ? args[0] : null, knownY, CompositeExpression.GetOtherRange(args[first + 1], knownY, context), context);
			}
			case FunctionId.Correl:
			case FunctionId.Covar:
			case FunctionId.Steyx:
			{
				ICellIterator first = FormulaOperations.GetNodeAsRange(args[0], context);
				return RegressionStatistics.CorrelationTest(id, first, CompositeExpression.GetOtherRange(args[1], first, context), context);
			}
			case FunctionId.SumXMY2:
			case FunctionId.SumX2MY2:
			case FunctionId.SumX2PY2:
			{
				ICellIterator first = FormulaOperations.GetNodeAsRange(args[0], context);
				return RegressionStatistics.ComputeDistance(id, first, CompositeExpression.GetOtherRange(args[1], first, context), context);
			}
			case FunctionId.Pearson:
			case FunctionId.Rsq:
			{
				ICellIterator first = FormulaOperations.GetNodeAsRange(args[0], context);
				IExpression r = RegressionStatistics.PearsonCorrelation(first, CompositeExpression.GetOtherRange(args[1], first, context), context);
				// RSQ is the square of Pearson's r.
				return id == FunctionId.Rsq && r is NumberValue ? new NumberValue(((NumberValue)r).DoubleValue * ((NumberValue)r).DoubleValue) : r;
			}
			case FunctionId.ChiTest:
			{
				ICellIterator first = FormulaOperations.GetNodeAsRange(args[0], context);
				return RegressionStatistics.ChiSquareTest(first, CompositeExpression.GetOtherRange(args[1], first, context), context);
			}
			case FunctionId.MDeterm:
				return CompositeExpression.Determinant(args[0], context);
			case FunctionId.MMult:
			case FunctionId.MInverse:
				return CompositeExpression.MatrixProduct(id, args, context);
			case FunctionId.Linest:
			case FunctionId.Logest:
			case FunctionId.Trend:
			case FunctionId.Growth:
				return CompositeExpression.Regression(id, args, context);
			case FunctionId.Percentile:
			case FunctionId.Quartile:
			case FunctionId.PercentRank:
			case FunctionId.ZTest:
			case FunctionId.TTest:
				return CompositeExpression.ListStatistic(id, args, context);
			case FunctionId.SeriesSum:
			{
				double[] numbers = new double[3];
				double[][] coefficients = new double[1][];
				ErrorResult error = FormulaOperations.CollectNumbers(args, context, 0, numbers, CalculationMode.Numeric);
				if (error == null)
				{
					error = FormulaOperations.CollectMatrixRows(args, context, 3, coefficients, CompositeExpression.NumbersOnly, 0.0);
				}
				return error != null ? error : FormulaOperations.CreateNumberNodeSafe(MathFunctions.EvaluatePolynomial(numbers[0], numbers[1], numbers[2], coefficients[0]));
			}
			case FunctionId.Mirr:
			{
				double[][] values = new double[1][];
				double[] rates = new double[2];
				ErrorResult error = FormulaOperations.CollectMatrixRows(args, context, 0, values, CompositeExpression.NumbersOnly, 0.0);
				if (error == null)
				{
					error = FormulaOperations.CollectNumbers(args, context, 1, rates, CalculationMode.Numeric);
				}
				return error != null ? error : BondFunctions.ModifiedInternalRateOfReturn(values[0], 0, values[0].Length, rates[0], rates[1]);
			}
			case FunctionId.ImSum:
			case FunctionId.ImProduct:
				return CompositeExpression.ImSum(id, args, context);
			case FunctionId.Not:
				return FormulaFunctions.EvaluateNot(id, args, context, 1);
			case FunctionId.True:
				return TrueValue.Instance;
			case FunctionId.False:
				return FalseValue.Instance;
			case FunctionId.Pi:
				return new NumberValue(System.Math.PI);
			case FunctionId.Na:
				return NotAvailableError.Instance;
			case FunctionId.Text:
				return FormulaFunctions.EvaluateTextFormat(args[0], args[1], context);
			case FunctionId.Value:
				return FormulaFunctions.EvaluateValue(args[0], context);
			case FunctionId.Type:
				return FormulaFunctions.EvaluateTypeCode(args.Length > 0 ? args[0] : null, context);
			case FunctionId.ErrorType:
				return FormulaFunctions.EvaluateErrorType(args[0], context);
			case FunctionId.Rows:
				return FormulaFunctions.EvaluateRowsOrColumns(true, args[0], context);
			case FunctionId.Columns:
				return FormulaFunctions.EvaluateRowsOrColumns(false, args[0], context);
			case FunctionId.Row:
				return FunctionEvaluator.EvaluateRowOrColumn(args, context, true);
			case FunctionId.Column:
				return FunctionEvaluator.EvaluateRowOrColumn(args, context, false);
			case FunctionId.Roman:
				return CompositeExpression.Roman(args, context);
			case FunctionId.Days360:
				return CompositeExpression.Days360(args, context);
			case FunctionId.EOMonth:
				return CompositeExpression.EndOfMonth(args, context);
			case FunctionId.And:
			case FunctionId.Or:
				return CompositeExpression.AllOrAny(id == FunctionId.And, args, context);
			case FunctionId.IfError:
			{
				IExpression value = args[0] == null ? null : args[0].Dereference(context);
				if (value != null && value.GetValueCategory() == CalcResultType.Error)
				{
					value = args[1] == null ? null : args[1].Dereference(context);
				}
				return value == null ? NumberValue.Zero : value;
			}
			case FunctionId.IsNonText:
				return FormulaOperations.FromObject(ValueInspector.IsNonText(CompositeExpression.ToObject(args[0] == null ? null : args[0].Dereference(context))), context);
			case FunctionId.Day:
			case FunctionId.Month:
			case FunctionId.Year:
			case FunctionId.Second:
			case FunctionId.Minute:
			case FunctionId.Hour:
				// GetDatePart numbers the parts in this order: day, month, year, second, minute,
				// hour.
				return CompositeExpression.FromResult(DateFunctions.GetDatePart(Array.IndexOf(CompositeExpression.DateParts, id), CompositeExpression.ToObject(args[0] == null ? null : args[0].Dereference(context)), context.Workbook.Settings), context);
			case FunctionId.Now:
				return FormulaOperations.FromDateTime(DateTime.Now, context);
			case FunctionId.Today:
				return FormulaOperations.FromDateTime(DateTime.Today, context);
			case FunctionId.Weekday:
			case FunctionId.WeekNum:
			case FunctionId.EDate:
			case FunctionId.WorkDay:
				return CompositeExpression.DateAndNumber(id, args, context);
			case FunctionId.YearFrac:
			case FunctionId.NetworkDays:
				return CompositeExpression.TwoDates(id, args, context);
			case FunctionId.DateDif:
			{
				double[] serials = new double[2];
				string[] unit = new string[1];
				ErrorResult error = FormulaOperations.CollectNumbers(args, context, 0, serials, CalculationMode.Numeric);
				if (error == null)
				{
					error = FormulaOperations.CollectStrings(args, context, 2, unit);
				}
				return error != null ? error : CompositeExpression.FromResult(DateFunctions.DateDif(serials[0], serials[1], unit[0], context.GetSettings().Date1904), context);
			}
			case FunctionId.Large:
			case FunctionId.Small:
			{
				double[] k = new double[1];
				ErrorResult error = FormulaOperations.CollectNumbers(args, context, 1, k, CalculationMode.Numeric);
				return error != null ? error : CompositeExpression.FromResult(AnnuityCalculator.CalculateWithScalar(CompositeExpression.ToRows(args[0], context), k[0], id == FunctionId.Small), context);
			}
			case FunctionId.Mode:
			{
				ArrayList rows = new ArrayList();
				foreach (IExpression argument in args)
				{
					rows.AddRange(CompositeExpression.ToRows(argument, context));
				}
				return CompositeExpression.FromResult(DirectCalculationFunction.Calculate(rows.ToArray(typeof(object[]))), context);
			}
			case FunctionId.CountBlank:
				return new NumberValue(ArrayFormulaHelper.CountBlanks(CompositeExpression.ToRows(args[0], context)));
			case FunctionId.Transpose:
				return CompositeExpression.FromResult(ArrayMath.TransposeObjects(CompositeExpression.ToRows(args[0], context)), context);
			case FunctionId.Frequency:
			case FunctionId.TrimMean:
			case FunctionId.Prob:
			case FunctionId.Irr:
			case FunctionId.Xnpv:
				return CompositeExpression.ListsAndNumbers(id, args, context);
			case FunctionId.Rand:
				return new NumberValue(CompositeExpression.Random.NextDouble());
			case FunctionId.None:
				return this.CalculateCustom(context);
			default:
				return NameErrorNode.Instance;
			}
		}

		/// <summary>
		/// The range of argument, walked through a copy when it is the iterator first: the context
		/// hands out one iterator for each area, so the same area passed twice would be walked
		/// by both walks at once.
		/// </summary>
		private static ICellIterator GetOtherRange(IExpression argument, ICellIterator first, CalcContext2 context)
		{
			ICellIterator range = FormulaOperations.GetNodeAsRange(argument, context);
			return range == first && range is RangeIteratorBase ? ((RangeIteratorBase)range).Clone() : range;
		}

		/// <summary>
		/// The flags for FormulaOperations.CollectMatrixRows that keep the numbers of a range or
		/// array, skip its text, booleans and empty cells, and stop at its first error.
		/// </summary>
		private const int NumbersOnly = 8192 | 16384 | 32768;

		/// <summary>
		/// The numbers of a matrix argument, row by row: #VALUE! for a value that is not a number.
		/// </summary>
		private static ErrorResult CollectMatrix(IExpression argument, CalcContext2 context, out double[][] rows)
		{
			ICellIterator range = FormulaOperations.GetNodeAsRange(argument, context);
			rows = new double[range.RowCount][];
			for (int i = 0; i < rows.Length; i++)
			{
				rows[i] = new double[range.ColumnCount];
			}
			range.Reset();
			return FormulaOperations.CollectMatrixNumbers(range, rows, context, App.Formatting.Tokens.ErrorConverter.ToErrorCode(Aspose.Cells.ErrorType.Value) << 4 | 12288);
		}

		/// <summary>
		/// MDETERM: #VALUE! for a matrix that is not square or holds a value that is not a number.
		/// </summary>
		private static IExpression Determinant(IExpression argument, CalcContext2 context)
		{
			double[][] rows;
			ErrorResult error = CompositeExpression.CollectMatrix(argument, context, out rows);
			if (error != null)
			{
				return error;
			}
			if (rows.Length != rows[0].Length)
			{
				return ValueError.Instance;
			}
			return FormulaOperations.CreateNumberNodeSafe(RegressionStatistics.Determinant(rows));
		}

		/// <summary>
		/// MMULT and MINVERSE: #VALUE! where the sizes do not meet (the columns of the first
		/// matrix against the rows of the second, or a matrix to invert that is not square);
		/// #NUM! for a matrix that cannot be inverted.
		/// </summary>
		private static IExpression MatrixProduct(FunctionId id, IExpression[] args, CalcContext2 context)
		{
			double[][][] matrices = new double[args.Length][][];
			for (int i = 0; i < args.Length; i++)
			{
				ErrorResult error = CompositeExpression.CollectMatrix(args[i], context, out matrices[i]);
				if (error != null)
				{
					return error;
				}
			}
			double[][] left = matrices[0];
			if (left[0].Length != (id == FunctionId.MInverse ? left.Length : matrices[1].Length))
			{
				return ValueError.Instance;
			}
			double[][] result = id == FunctionId.MInverse ? RegressionStatistics.Invert(left) : RegressionStatistics.Multiply(left, matrices[1]);
			return result == null ? (IExpression)NumErrorNode.Instance : new ArrayValue(FormulaOperations.ToNodeMatrix(result));
		}

		/// <summary>
		/// LINEST, LOGEST, TREND and GROWTH: the known y, then the known x and (TREND and GROWTH)
		/// the new x, which may be left out; then whether to fit a constant (TRUE when left out)
		/// and (LINEST and LOGEST) whether to add the statistics.
		/// </summary>
		private static IExpression Regression(FunctionId id, IExpression[] args, CalcContext2 context)
		{
			int count = id == FunctionId.Trend || id == FunctionId.Growth ? 3 : 2;
			ICellIterator[] given = new ICellIterator[Math.Min(args.Length, count)];
			bool[] flags = new bool[Math.Max(0, Math.Min(args.Length - count, 4 - count))];
			ErrorResult error = FormulaOperations.CollectArrays(args, context, 0, given, null);
			if (error == null)
			{
				error = FormulaOperations.CollectBooleans(args, context, count, flags);
			}
			if (error != null)
			{
				return error;
			}
			ICellIterator[] ranges = new ICellIterator[count];
			Array.Copy(given, ranges, given.Length);
			bool useConstant = flags.Length < 1 || flags[0];
			if (count == 2)
			{
				return RegressionStatistics.ComputeLinearRegression(ranges[0], ranges[1], context, useConstant, flags.Length > 1 && flags[1], id == FunctionId.Logest);
			}
			return RegressionStatistics.GrowthTrend(ranges[0], ranges[1], ranges[2], context, useConstant, id == FunctionId.Growth);
		}

		/// <summary>
		/// PERCENTILE, QUARTILE, PERCENTRANK, ZTEST and TTEST over the numbers of their range or
		/// array arguments (two for TTEST), with the numbers that follow them: #NUM! for an empty
		/// list or a fraction, quartile, significance or test type out of range; #N/A for a rank
		/// outside the list, no numbers to test, or paired lists of other lengths.
		/// </summary>
		private static IExpression ListStatistic(FunctionId id, IExpression[] args, CalcContext2 context)
		{
			double[][] lists = new double[id == FunctionId.TTest ? 2 : 1][];
			double[] numbers = new double[args.Length - lists.Length];
			ErrorResult error = FormulaOperations.CollectMatrixRows(args, context, 0, lists, CompositeExpression.NumbersOnly, 0.0);
			if (error == null)
			{
				error = FormulaOperations.CollectNumbers(args, context, lists.Length, numbers, CalculationMode.Numeric);
			}
			if (error != null)
			{
				return error;
			}
			double[] values = lists[0];
			if (id == FunctionId.TTest)
			{
				if ((int)numbers[1] < 1 || (int)numbers[1] > 3)
				{
					return NumErrorNode.Instance;
				}
				return (int)numbers[1] == 1 && values.Length != lists[1].Length ? (IExpression)NotAvailableError.Instance : DistributionFunctions.TTestTwoSample(values, lists[1], (int)numbers[0], (int)numbers[1]);
			}
			if (id == FunctionId.ZTest)
			{
				if (values.Length < 1)
				{
					return NotAvailableError.Instance;
				}
				double sigma = numbers.Length > 1 ? numbers[1] : StatisticsMath.SampleStandardDeviation(values, 0, values.Length);
				return sigma == 0.0 ? (IExpression)DivisionByZeroError.Instance : FormulaOperations.CreateNumberNodeSafe(DistributionFunctions.OneSampleZTest(values, 0, values.Length, numbers[0], sigma));
			}
			Array.Sort(values);
			if (values.Length < 1 || (numbers.Length > 1 && numbers[1] < 1.0))
			{
				return NumErrorNode.Instance;
			}
			if (id == FunctionId.PercentRank)
			{
				if (numbers[0] < values[0] || numbers[0] > values[values.Length - 1])
				{
					return NotAvailableError.Instance;
				}
				return new NumberValue(DistributionFunctions.PercentRank(values, 0, values.Length, numbers[0], numbers.Length > 1 ? (int)numbers[1] : 3));
			}
			double k = id == FunctionId.Quartile ? (int)numbers[0] / 4.0 : numbers[0];
			return k < 0.0 || k > 1.0 ? (IExpression)NumErrorNode.Instance : new NumberValue(DistributionFunctions.PercentileValue(values, 0, values.Length, k));
		}

		/// <summary>
		/// COUNTIFS, SUMIFS and AVERAGEIFS: each range tested is followed by its criterion; SUMIFS
		/// and AVERAGEIFS take the range they add up first.
		/// </summary>
		private static IExpression CalculateIfs(FunctionId id, IExpression[] args, CalcContext2 context)
		{
			int first = id == FunctionId.CountIfs ? 0 : 1;
			OperatorBase[] criteria = new OperatorBase[(args.Length - first) / 2];
			ICellIterator[] ranges = new ICellIterator[criteria.Length + first];
			for (int i = 0; i < ranges.Length; i++)
			{
				int index = i < first ? 0 : first + 2 * (i - first);
				ranges[i] = FormulaOperations.GetNodeAsRange(args[index], context);
				if (i >= first)
				{
					criteria[i - first] = FormulaOperations.BuildCriteria(args[index + 1], context);
				}
			}
			if (first == 0)
			{
				return new CountAggregator(context, criteria).Process(ranges, new bool[ranges.Length]);
			}
			return new SumAggregator(context, criteria, id == FunctionId.AverageIfs).Process(ranges, new bool[ranges.Length]);
		}

		/// <summary>
		/// IMSUM and IMPRODUCT: the sum or product of the complex numbers.
		/// </summary>
		private static IExpression ImSum(FunctionId id, IExpression[] args, CalcContext2 context)
		{
			ComplexNumber[] numbers = new ComplexNumber[args.Length];
			ErrorResult error = FormulaOperations.CollectComplexNumbers(args, context, 0, numbers);
			if (error != null)
			{
				return error;
			}
			ComplexNumber sum = numbers[0];
			for (int i = 1; i < numbers.Length; i++)
			{
				sum = id == FunctionId.ImProduct ? sum.Multiply(numbers[i]) : sum.Add(numbers[i]);
			}
			return new ResultKind(sum.ToString());
		}

		private static IExpression Roman(IExpression[] args, CalcContext2 context)
		{
			double[] numbers = new double[args.Length];
			ErrorResult error = FormulaOperations.CollectNumbers(args, context, 0, numbers, CalculationMode.Numeric);
			if (error != null)
			{
				return error;
			}
			object roman = MathFunctions.ToRoman((int)numbers[0], numbers.Length > 1 ? (int)numbers[1] : 0);
			if (roman is string)
			{
				return new ResultKind((string)roman);
			}
			return ValueError.Instance;
		}

		private static IExpression Days360(IExpression[] args, CalcContext2 context)
		{
			double[] numbers = new double[2];
			ErrorResult error = FormulaOperations.CollectNumbers(args, context, 0, numbers, CalculationMode.Numeric);
			if (error != null)
			{
				return error;
			}
			bool[] european = new bool[1];
			if (args.Length > 2)
			{
				error = FormulaOperations.CollectBooleans(args, context, 2, european);
				if (error != null)
				{
					return error;
				}
			}
			return new NumberValue(DateCalculator.GetDays360(numbers[0], numbers[1], european[0], context.GetSettings().Date1904));
		}

		private static IExpression EndOfMonth(IExpression[] args, CalcContext2 context)
		{
			DateTime[] dates = new DateTime[1];
			ErrorResult error = FormulaOperations.CollectDates(args, context, 0, dates, CalculationMode.Numeric);
			if (error != null)
			{
				return error;
			}
			double[] months = new double[1];
			error = FormulaOperations.CollectNumbers(args, context, 1, months, CalculationMode.Numeric);
			if (error != null)
			{
				return error;
			}
			return FormulaOperations.FromDateTime(DateCalculator.GetEndOfMonth(dates[0], (int)months[0]), context);
		}

		/// <summary>
		/// The functions the date parts are numbered by in DateFunctions.GetDatePart.
		/// </summary>
		private static readonly FunctionId[] DateParts = new FunctionId[] { FunctionId.Day, FunctionId.Month, FunctionId.Year, FunctionId.Second, FunctionId.Minute, FunctionId.Hour };

		private static readonly Random Random = new Random();

		/// <summary>
		/// A value as the helpers of App.Calculation take it: a number, text, a boolean, an
		/// error as its ErrorType, null for an empty cell.
		/// </summary>
		private static object ToObject(IExpression value)
		{
			if (value == null)
			{
				return null;
			}
			return value.GetValueCategory() == CalcResultType.Error ? ((ErrorResult)value).GetErrorType() : value.GetRawValue();
		}

		/// <summary>
		/// The values of a range, an array or a single value as rows of values (see ToObject).
		/// </summary>
		private static object[][] ToRows(IExpression argument, CalcContext2 context)
		{
			ICellIterator range = argument == null ? new SingleValueReference((IExpression)null) : argument.CreateReference(context, false);
			object[][] rows = new object[range.RowCount][];
			for (int r = 0; r < rows.Length; r++)
			{
				rows[r] = new object[range.ColumnCount];
				for (int c = 0; c < rows[r].Length; c++)
				{
					IExpression cell = range.GetCell(r, c);
					rows[r][c] = CompositeExpression.ToObject(cell == null ? null : cell.Dereference(context));
				}
			}
			range.SetTransposed(true);
			return rows;
		}

		/// <summary>
		/// The answer of a helper of App.Calculation: an ErrorType becomes its error, rows of
		/// values an array (an empty entry 0).
		/// </summary>
		private static IExpression FromResult(object value, CalcContext2 context)
		{
			if (value is Aspose.Cells.ErrorType)
			{
				return ErrorResult.FromCode(App.Formatting.Tokens.ErrorConverter.ToErrorCode((Aspose.Cells.ErrorType)value));
			}
			object[][] rows = value as object[][];
			if (rows == null)
			{
				return FormulaOperations.FromObject(value, context);
			}
			IExpression[][] nodes = new IExpression[rows.Length][];
			for (int r = 0; r < rows.Length; r++)
			{
				nodes[r] = new IExpression[rows[r].Length];
				for (int c = 0; c < rows[r].Length; c++)
				{
					nodes[r][c] = rows[r][c] == null ? NumberValue.Zero : CompositeExpression.FromResult(rows[r][c], context);
				}
			}
			return new ArrayValue(nodes);
		}

		/// <summary>
		/// AND and OR: a number is TRUE unless 0; the text and empty cells of a range or array
		/// are passed over, text given itself must read TRUE or FALSE; #VALUE! when no value is
		/// met. An error is given back.
		/// </summary>
		private static IExpression AllOrAny(bool all, IExpression[] args, CalcContext2 context)
		{
			bool result = all;
			bool met = false;
			foreach (IExpression argument in args)
			{
				IExpression value = argument == null ? FalseValue.Instance : argument.Calculate(context);
				bool walk = value != null && (value.GetValueCategory() == CalcResultType.Standard || value.GetValueCategory() == CalcResultType.Array);
				ICellIterator cells = walk ? value.CreateReference(context, false) : new SingleValueReference(value == null ? null : value.Dereference(context));
				cells.Reset();
				while (cells.MoveNext())
				{
					IExpression cell = cells.Current == null ? null : cells.Current.Dereference(context);
					if (cell == null || (walk && cell.GetValueCategory() == CalcResultType.Text))
					{
						continue;
					}
					if (cell.GetValueCategory() == CalcResultType.Error)
					{
						cells.SetTransposed(true);
						return cell;
					}
					BooleanValue flag = cell.GetBooleanValue(context);
					if (flag == null)
					{
						cells.SetTransposed(true);
						return ValueError.Instance;
					}
					met = true;
					result = all ? result && flag.GetBoolean() : result || flag.GetBoolean();
				}
				cells.SetTransposed(true);
			}
			return !met ? ValueError.Instance : result ? (IExpression)TrueValue.Instance : FalseValue.Instance;
		}

		/// <summary>
		/// WEEKDAY and WEEKNUM (a date, then the numbering, 1 when left out), EDATE (a date and
		/// the months to add) and WORKDAY (a date, the working days to go and the holidays).
		/// </summary>
		private static IExpression DateAndNumber(FunctionId id, IExpression[] args, CalcContext2 context)
		{
			DateTime[] dates = new DateTime[1];
			double[] numbers = new double[] { 1.0 };
			double[][] holidays = new double[1][];
			ErrorResult error = FormulaOperations.CollectDates(args, context, 0, dates, CalculationMode.Numeric);
			if (error == null && args.Length > 1)
			{
				error = FormulaOperations.CollectNumbers(args, context, 1, numbers, CalculationMode.Numeric);
			}
			if (error == null && args.Length > 2 && args[2] != null)
			{
				error = FormulaOperations.CollectMatrixRows(args, context, 2, holidays, CompositeExpression.NumbersOnly, 0.0);
			}
			if (error != null)
			{
				return error;
			}
			switch (id)
			{
			case FunctionId.Weekday:
				return CompositeExpression.FromResult(DateFunctions.GetWeekday((int)numbers[0], dates[0]), context);
			case FunctionId.WeekNum:
				return CompositeExpression.FromResult(DateFunctions.GetWeekNumber(dates[0], (int)numbers[0]), context);
			case FunctionId.EDate:
				return FormulaOperations.FromDateTime(dates[0].AddMonths((int)numbers[0]), context);
			default:
				return CompositeExpression.FromResult(DateFunctions.Workday(dates[0], (int)numbers[0], CompositeExpression.ToDates(holidays[0], context)), context);
			}
		}

		private static DateTime[] ToDates(double[] serials, CalcContext2 context)
		{
			DateTime[] dates = new DateTime[serials == null ? 0 : serials.Length];
			for (int i = 0; i < dates.Length; i++)
			{
				dates[i] = context.ToDateTime(serials[i]);
			}
			return dates;
		}

		/// <summary>
		/// YEARFRAC (two dates and the day count basis, 0 when left out: the interest of one at
		/// the rate one) and NETWORKDAYS (two dates and the holidays).
		/// </summary>
		private static IExpression TwoDates(FunctionId id, IExpression[] args, CalcContext2 context)
		{
			DateTime[] dates = new DateTime[2];
			ErrorResult error = FormulaOperations.CollectDates(args, context, 0, dates, CalculationMode.Numeric);
			if (error != null)
			{
				return error;
			}
			if (id == FunctionId.NetworkDays)
			{
				double[][] holidays = new double[1][];
				if (args.Length > 2 && args[2] != null)
				{
					error = FormulaOperations.CollectMatrixRows(args, context, 2, holidays, CompositeExpression.NumbersOnly, 0.0);
				}
				return error != null ? error : CompositeExpression.FromResult(DateFunctions.NetworkDays(dates[0], dates[1], CompositeExpression.ToDates(holidays[0], context), context.GetSettings().Date1904), context);
			}
			double[] basis = new double[args.Length > 2 && args[2] != null ? 1 : 0];
			error = FormulaOperations.CollectNumbers(args, context, 2, basis, CalculationMode.Numeric);
			if (error != null)
			{
				return error;
			}
			int days = basis.Length > 0 ? (int)basis[0] : 0;
			if (days < 0 || days > 4)
			{
				return NumErrorNode.Instance;
			}
			return dates[0] > dates[1] ? new NumberValue(BondFunctions.AccruedInterest(dates[1], dates[0], 1.0, 1.0, days)) : new NumberValue(BondFunctions.AccruedInterest(dates[0], dates[1], 1.0, 1.0, days));
		}

		/// <summary>
		/// The functions of number lists and numbers: FREQUENCY (the data and the bins, counted
		/// into a column), TRIMMEAN (the list and the fraction to leave out), PROB (values, their
		/// probabilities, the lower and upper limits), IRR (the cash flows and a guess, 0.1 when
		/// left out) and XNPV (the rate, then the cash flows and their dates).
		/// </summary>
		private static IExpression ListsAndNumbers(FunctionId id, IExpression[] args, CalcContext2 context)
		{
			int first = id == FunctionId.Xnpv ? 1 : 0;
			double[][] lists = new double[id == FunctionId.Frequency || id == FunctionId.Prob || id == FunctionId.Xnpv ? 2 : 1][];
			double[] numbers = new double[args.Length - lists.Length];
			int given = 0;
			for (int i = 0; i < args.Length; i++)
			{
				given += args[i] != null && (i < first || i >= first + lists.Length) ? 1 : 0;
			}
			ErrorResult error = FormulaOperations.CollectMatrixRows(args, context, first, lists, CompositeExpression.NumbersOnly, 0.0);
			if (error == null)
			{
				error = FormulaOperations.CollectNumbers(args, context, first == 0 ? lists.Length : 0, numbers, CalculationMode.Numeric);
			}
			if (error != null)
			{
				return error;
			}
			double[] values = lists[0];
			switch (id)
			{
			case FunctionId.Frequency:
			{
				bool sorted;
				double[] counts = StatisticsFunctions.Frequency(values, lists[1], out sorted);
				double[][] column = new double[counts.Length][];
				for (int i = 0; i < counts.Length; i++)
				{
					column[i] = new double[] { counts[i] };
				}
				return new ArrayValue(FormulaOperations.ToNodeMatrix(column));
			}
			case FunctionId.TrimMean:
				return CompositeExpression.FromResult(StatisticsFunctions.TrimMean(values, numbers[0]), context);
			case FunctionId.Prob:
				return CompositeExpression.FromResult(given > 1 ? StatisticsFunctions.ProbabilityInRange(values, lists[1], numbers[0], numbers[1]) : StatisticsFunctions.ProbabilityAt(values, lists[1], numbers[0]), context);
			case FunctionId.Irr:
			{
				if (values.Length < 1)
				{
					return NumErrorNode.Instance;
				}
				double[] others = new double[values.Length - 1];
				Array.Copy(values, 1, others, 0, others.Length);
				return CompositeExpression.FromResult(new PercentRankCalculator().Calculate(values[0], others, given > 0 ? numbers[0] : 0.1), context);
			}
			default:
				return CompositeExpression.FromResult(App.Calculation.FinancialMath.ScheduledNetPresentValue(numbers[0], new ArrayList(values), new ArrayList(lists[1])), context);
			}
		}

		/// <summary>
		/// Hands the function's name and its calculated arguments (numbers, text, booleans, or
		/// arrays of them for ranges) to the custom function; its answer becomes the result.
		/// </summary>
		private IExpression CalculateCustom(CalcContext2 context)
		{
			if (context.CustomFunction == null)
			{
				return NameErrorNode.Instance;
			}
			ArrayList parameters = new ArrayList();
			for (int i = 0; i < this.arguments.Length; i++)
			{
				IExpression argument = this.arguments[i];
				if (argument == null)
				{
					parameters.Add(null);
					continue;
				}
				ICellIterator range = argument.CreateReference(context, false);
				if (range.IsDegenerate())
				{
					IExpression value = argument.Dereference(context);
					parameters.Add(value == null ? null : value.GetRawValue());
					continue;
				}
				object[][] rows = new object[range.RowCount][];
				for (int r = 0; r < rows.Length; r++)
				{
					rows[r] = new object[range.ColumnCount];
					for (int c = 0; c < rows[r].Length; c++)
					{
						IExpression cell = range.GetCell(r, c);
						cell = cell == null ? null : cell.Dereference(context);
						rows[r][c] = cell == null ? null : cell.GetRawValue();
					}
				}
				parameters.Add(rows);
			}
			object result = context.CustomFunction.CalculateCustomFunction(this.function.Name, parameters, new ArrayList());
			return FormulaOperations.FromObject(result, context);
		}
	}
}
