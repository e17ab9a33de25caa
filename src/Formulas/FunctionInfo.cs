/*
 * Maps spreadsheet function names to FunctionId values and lazily builds one shared FunctionInfo
 * per id. Each FunctionInfo pairs a canonical upper-case name with a parameter descriptor that
 * ParameterPatternFactory makes from a short pattern string. The static constructor fills the name
 * table once. FindByName resolves a name through that table, or through a separate custom table,
 * and hands built-in hits to GetByIndex. GetByIndex calls Create the first time an id is asked for
 * and keeps the result in a fixed-size array after that. Lookups accept any letter case and a
 * leading _XLFN. prefix by retrying with a normalised name, and CreateCustom builds an uncached
 * entry for names outside the built-in set.
 */
namespace Formulas
{
	using System;
	using System.Collections;

	/// <summary>
	/// Instances never change after construction, because name and parameterSpec are assigned only
	/// in the two constructors. Built-in instances are shared through the cache, so once an id's
	/// entry exists every caller asking for that id gets the same object.
	/// </summary>
	internal class FunctionInfo
	{
		/// <summary>
		/// Keys are upper-case function names and values are boxed FunctionId values. With no
		/// comparer given, Hashtable matches string keys case-sensitively, which is why FindByName
		/// upper-cases and retries. Several keys may share one value: DBCS and WIDECHAR both map to
		/// WideChar.
		/// </summary>
		private static Hashtable functionIds;

		/// <summary>
		/// Searched by FindByName after the built-in table, in both the exact and the normalised
		/// round. Values are cast straight to FunctionInfo, so anything stored here must be one.
		/// CreateCustom does not add to it.
		/// </summary>
		private static Hashtable customFunctions;

		/// <summary>
		/// Indexed by the integer value of a FunctionId. A slot stays null until GetByIndex first
		/// asks for it, and it stays null for good if Create has no case for that id.
		/// </summary>
		private static FunctionInfo[] cache;

		/// <summary>
		/// Canonical name given at construction. For cached entries it comes from Create, not from
		/// the caller's string, so "sum" and "_xlfn.SUM" both yield an entry whose Name is "SUM".
		/// </summary>
		private string name;

		/// <summary>
		/// Built once per instance, either passed in ready-made or parsed from a pattern string.
		/// For a cached built-in, every caller shares this one descriptor.
		/// </summary>
		private IParameterCounts parameterSpec;

		public string Name => name;

		/// <summary>
		/// Not stored; it is recomputed on each read by looking Name up in functionIds. An entry
		/// whose name is not a key reports FunctionId.None. Examples are any CreateCustom result
		/// with a non-built-in name, and Create cases such as XIRR or CONVERT, which have no key.
		/// The WideChar entry, named WIDECHAR, reports WideChar.
		/// </summary>
		public FunctionId Index
		{
			get
			{
				object obj = functionIds[name];
				// Hashtable's indexer returns null for a missing key rather than throwing, and
				// this test relies on that.
				if (obj == null)
				{
					return FunctionId.None;
				}
				// Unboxes the stored value, which was added as a FunctionId, so the cast matches.
				return (FunctionId)obj;
			}
		}

		[System.Runtime.CompilerServices.SpecialName]
		public IParameterCounts ParameterSpec()
		{
			return parameterSpec;
		}

		/// <summary>
		/// Serves built-in entries by numeric id, building each one on first request. Only indexes
		/// below cache.Length, which is 485, are served; anything at or above that returns null
		/// without calling Create. Example: the first GetByIndex((int)FunctionId.Sum) calls
		/// Create(Sum) and stores the entry named "SUM" with pattern "0-255-V-R-A". Every later
		/// call returns that same instance.
		/// </summary>
		public static FunctionInfo GetByIndex(int index)
		{
			if (index < cache.Length)
			{
				// This unlocked check lets the common case, an already filled slot, return without
				// taking the lock.
				if (cache[index] == null)
				{
					// Locking the shared array serialises first-time creation across all ids. The
					// second null check inside the lock stops a thread that waited here from
					// replacing an entry another thread has just stored, so each id keeps a single
					// instance.
					lock (cache)
					{
						if (cache[index] == null)
						{
							// If Create returns null because the id has no case, the slot stays
							// empty. Every later call for that id then takes the lock and runs
							// Create again, still getting null.
							cache[index] = Create((FunctionId)index);
						}
					}
				}
				// The slot is read again after the lock block, so the caller receives whichever
				// instance was stored, even one stored by another thread.
				return cache[index];
			}
			return null;
		}

		/// <summary>
		/// Resolves a name in up to two rounds. Round one tries the exact string in the built-in
		/// table, then in customFunctions. If neither matches, the name is upper-cased and a
		/// leading _XLFN. is removed, and a second round runs only if that changed the string.
		/// Example: "_xlfn.IfError" becomes "_XLFN.IFERROR", loses its six-character prefix to
		/// become "IFERROR", and resolves through GetByIndex to the IfError entry. A name matched
		/// in neither round returns null.
		/// </summary>
		public static FunctionInfo FindByName(string name)
		{
			// A null name makes the Hashtable indexer throw ArgumentNullException here, before any
			// normalisation is tried.
			object obj = functionIds[name];
			if (obj != null)
			{
				// A built-in hit goes through GetByIndex, so the caller gets the shared cached
				// instance, built now if this is its first request. If that id has no Create case,
				// the result is null even though the name was found.
				return GetByIndex((int)obj);
			}
			obj = customFunctions[name];
			if (obj != null)
			{
				// Custom entries are returned exactly as stored; they never pass through the cache
				// or Create.
				return (FunctionInfo)obj;
			}
			// ToUpper follows the current culture's casing rules.
			string text = name.ToUpper();
			// The prefix test runs after upper-casing, so "_xlfn.", "_XLFN." or any mixed-case
			// spelling is recognised. Substring(6) drops exactly the six characters of "_XLFN.".
			if (text.StartsWith("_XLFN."))
			{
				text = text.Substring(6);
			}
			// If normalising left the string unchanged, as with "FOO", a second round would repeat
			// the first, so it is skipped and null is returned.
			if (text != name)
			{
				// Only the local parameter is reassigned; the caller's string is not changed.
				name = text;
				obj = functionIds[name];
				if (obj != null)
				{
					return GetByIndex((int)obj);
				}
				// The custom table is checked with the normalised name too, so an upper-case
				// custom key also matches a lower-case or prefixed request.
				obj = customFunctions[name];
				if (obj != null)
				{
					return (FunctionInfo)obj;
				}
			}
			// Null here means the name is neither a built-in key nor a registered custom function
			// in either spelling. Callers that still need an entry can build one with
			// CreateCustom.
			return null;
		}

		/// <summary>
		/// Builds a new entry on each call, using the pattern CONCATENATE also uses. The result is
		/// neither cached nor added to customFunctions, so the caller owns it. Its Index is None
		/// unless the given name happens to equal a built-in key.
		/// </summary>
		public static FunctionInfo CreateCustom(string name)
		{
			// The factory is called on every invocation, so each custom entry carries its own
			// descriptor object rather than a shared one.
			return new FunctionInfo(name, ParameterPatternFactory.Create("0-255-V-V-V"));
		}

		/// <summary>
		/// Used by CreateCustom: it stores a descriptor the caller already made, so no pattern
		/// parsing happens here.
		/// </summary>
		private FunctionInfo(string name, IParameterCounts parameterSpec)
		{
			this.name = name;
			this.parameterSpec = parameterSpec;
		}

		/// <summary>
		/// Used by Create: each call parses its pattern through ParameterPatternFactory.Create.
		/// Because of GetByIndex's locking, this runs once per cached id, except for ids whose
		/// Create case returns null.
		/// </summary>
		private FunctionInfo(string name, string pattern)
		{
			this.name = name;
			parameterSpec = ParameterPatternFactory.Create(pattern);
		}

		/// <summary>
		/// Runs once, before any static member is first used, so functionIds is complete before
		/// FindByName or Index read it. Afterwards the table is only read, and Hashtable supports
		/// many concurrent readers while nothing writes. Hashtable.Add throws ArgumentException on
		/// a duplicate key, so listing a name twice below would make type initialisation fail and
		/// leave the class unusable.
		/// </summary>
		static FunctionInfo()
		{
			functionIds = new Hashtable();
			customFunctions = new Hashtable();
			// This length bounds GetByIndex. A FunctionId value of 485 or more can only be served
			// after this size is raised.
			cache = new FunctionInfo[485];
			// Keys must be in upper case, because that is the spelling FindByName compares in its
			// normalised round. A key with lower-case letters could only be matched by a request
			// with exactly that casing.
			functionIds.Add("COUNT", FunctionId.Count);
			functionIds.Add("IF", FunctionId.If);
			functionIds.Add("ISNA", FunctionId.IsNa);
			functionIds.Add("ISERROR", FunctionId.IsError);
			functionIds.Add("SUM", FunctionId.Sum);
			functionIds.Add("AVERAGE", FunctionId.Average);
			functionIds.Add("MIN", FunctionId.Min);
			functionIds.Add("MAX", FunctionId.Max);
			functionIds.Add("ROW", FunctionId.Row);
			functionIds.Add("COLUMN", FunctionId.Column);
			functionIds.Add("NA", FunctionId.Na);
			functionIds.Add("NPV", FunctionId.Npv);
			functionIds.Add("STDEV", FunctionId.StDev);
			functionIds.Add("DOLLAR", FunctionId.Dollar);
			functionIds.Add("FIXED", FunctionId.Fixed);
			functionIds.Add("SIN", FunctionId.Sin);
			functionIds.Add("COS", FunctionId.Cos);
			functionIds.Add("TAN", FunctionId.Tan);
			functionIds.Add("ATAN", FunctionId.Atan);
			functionIds.Add("PI", FunctionId.Pi);
			functionIds.Add("SQRT", FunctionId.Sqrt);
			functionIds.Add("EXP", FunctionId.Exp);
			functionIds.Add("LN", FunctionId.Ln);
			functionIds.Add("LOG10", FunctionId.Log10);
			functionIds.Add("ABS", FunctionId.Abs);
			functionIds.Add("INT", FunctionId.Int);
			functionIds.Add("SIGN", FunctionId.Sign);
			functionIds.Add("ROUND", FunctionId.Round);
			functionIds.Add("LOOKUP", FunctionId.Lookup);
			functionIds.Add("INDEX", FunctionId.Index);
			functionIds.Add("REPT", FunctionId.Rept);
			functionIds.Add("MID", FunctionId.Mid);
			functionIds.Add("LEN", FunctionId.Len);
			functionIds.Add("VALUE", FunctionId.Value);
			// TRUE and FALSE are registered like any other function name, so FindByName("true")
			// resolves in the second round to the True entry.
			functionIds.Add("TRUE", FunctionId.True);
			functionIds.Add("FALSE", FunctionId.False);
			functionIds.Add("AND", FunctionId.And);
			functionIds.Add("OR", FunctionId.Or);
			functionIds.Add("NOT", FunctionId.Not);
			functionIds.Add("MOD", FunctionId.Mod);
			functionIds.Add("DCOUNT", FunctionId.DCount);
			functionIds.Add("DSUM", FunctionId.DSum);
			functionIds.Add("DAVERAGE", FunctionId.DAverage);
			functionIds.Add("DMIN", FunctionId.DMin);
			functionIds.Add("DMAX", FunctionId.DMax);
			functionIds.Add("DSTDEV", FunctionId.DStDev);
			functionIds.Add("VAR", FunctionId.Var);
			functionIds.Add("DVAR", FunctionId.DVar);
			functionIds.Add("TEXT", FunctionId.Text);
			functionIds.Add("LINEST", FunctionId.Linest);
			functionIds.Add("TREND", FunctionId.Trend);
			functionIds.Add("LOGEST", FunctionId.Logest);
			functionIds.Add("GROWTH", FunctionId.Growth);
			functionIds.Add("PV", FunctionId.Pv);
			functionIds.Add("FV", FunctionId.Fv);
			functionIds.Add("NPER", FunctionId.NPer);
			functionIds.Add("PMT", FunctionId.Pmt);
			functionIds.Add("RATE", FunctionId.Rate);
			functionIds.Add("IRR", FunctionId.Irr);
			functionIds.Add("RAND", FunctionId.Rand);
			functionIds.Add("MATCH", FunctionId.Match);
			functionIds.Add("DATE", FunctionId.Date);
			functionIds.Add("TIME", FunctionId.Time);
			functionIds.Add("DAY", FunctionId.Day);
			functionIds.Add("MONTH", FunctionId.Month);
			functionIds.Add("YEAR", FunctionId.Year);
			functionIds.Add("WEEKDAY", FunctionId.Weekday);
			functionIds.Add("HOUR", FunctionId.Hour);
			functionIds.Add("MINUTE", FunctionId.Minute);
			functionIds.Add("SECOND", FunctionId.Second);
			functionIds.Add("NOW", FunctionId.Now);
			functionIds.Add("AREAS", FunctionId.Areas);
			functionIds.Add("ROWS", FunctionId.Rows);
			functionIds.Add("COLUMNS", FunctionId.Columns);
			functionIds.Add("OFFSET", FunctionId.Offset);
			functionIds.Add("SEARCH", FunctionId.Search);
			functionIds.Add("TRANSPOSE", FunctionId.Transpose);
			functionIds.Add("TYPE", FunctionId.Type);
			functionIds.Add("ATAN2", FunctionId.Atan2);
			functionIds.Add("ASIN", FunctionId.Asin);
			functionIds.Add("ACOS", FunctionId.Acos);
			functionIds.Add("CHOOSE", FunctionId.Choose);
			functionIds.Add("HLOOKUP", FunctionId.HLookup);
			functionIds.Add("VLOOKUP", FunctionId.VLookup);
			functionIds.Add("ISREF", FunctionId.IsRef);
			functionIds.Add("LOG", FunctionId.Log);
			functionIds.Add("CHAR", FunctionId.Char);
			functionIds.Add("LOWER", FunctionId.Lower);
			functionIds.Add("UPPER", FunctionId.Upper);
			functionIds.Add("PROPER", FunctionId.Proper);
			functionIds.Add("LEFT", FunctionId.Left);
			functionIds.Add("RIGHT", FunctionId.Right);
			functionIds.Add("EXACT", FunctionId.Exact);
			functionIds.Add("TRIM", FunctionId.Trim);
			functionIds.Add("REPLACE", FunctionId.Replace);
			functionIds.Add("SUBSTITUTE", FunctionId.Substitute);
			functionIds.Add("CODE", FunctionId.Code);
			functionIds.Add("FIND", FunctionId.Find);
			functionIds.Add("CELL", FunctionId.Cell);
			functionIds.Add("ISERR", FunctionId.IsErr);
			functionIds.Add("ISTEXT", FunctionId.IsText);
			functionIds.Add("ISNUMBER", FunctionId.IsNumber);
			functionIds.Add("ISBLANK", FunctionId.IsBlank);
			// Single-letter names T and N are full keys. Matching is on the whole string, so "T"
			// matches only "T" or "t", never a longer name starting with T.
			functionIds.Add("T", FunctionId.T);
			functionIds.Add("N", FunctionId.N);
			functionIds.Add("DATEVALUE", FunctionId.DateValue);
			functionIds.Add("TIMEVALUE", FunctionId.TimeValue);
			functionIds.Add("SLN", FunctionId.Sln);
			functionIds.Add("SYD", FunctionId.Syd);
			functionIds.Add("DDB", FunctionId.Ddb);
			functionIds.Add("INDIRECT", FunctionId.Indirect);
			functionIds.Add("CLEAN", FunctionId.Clean);
			functionIds.Add("MDETERM", FunctionId.MDeterm);
			functionIds.Add("MINVERSE", FunctionId.MInverse);
			functionIds.Add("MMULT", FunctionId.MMult);
			functionIds.Add("IPMT", FunctionId.IPmt);
			functionIds.Add("PPMT", FunctionId.PPmt);
			functionIds.Add("COUNTA", FunctionId.CountA);
			functionIds.Add("PRODUCT", FunctionId.Product);
			functionIds.Add("FACT", FunctionId.Fact);
			functionIds.Add("ISNONTEXT", FunctionId.IsNonText);
			functionIds.Add("DPRODUCT", FunctionId.DProduct);
			functionIds.Add("STDEVP", FunctionId.StDevP);
			functionIds.Add("VARP", FunctionId.VarP);
			functionIds.Add("DSTDEVP", FunctionId.DStDevP);
			functionIds.Add("DVARP", FunctionId.DVarP);
			functionIds.Add("TRUNC", FunctionId.Trunc);
			functionIds.Add("ISLOGICAL", FunctionId.IsLogical);
			functionIds.Add("DCOUNTA", FunctionId.DCountA);
			functionIds.Add("USDOLLAR", FunctionId.UsDollar);
			functionIds.Add("ROUNDUP", FunctionId.RoundUp);
			functionIds.Add("ROUNDDOWN", FunctionId.RoundDown);
			functionIds.Add("ASC", FunctionId.Asc);
			functionIds.Add("WIDECHAR", FunctionId.WideChar);
			// DBCS is an alias that shares WideChar's value. FindByName("DBCS") therefore returns
			// the entry built by Create(WideChar), whose Name is WIDECHAR, not DBCS.
			functionIds.Add("DBCS", FunctionId.WideChar);
			functionIds.Add("RANK", FunctionId.Rank);
			functionIds.Add("ADDRESS", FunctionId.Address);
			functionIds.Add("DAYS360", FunctionId.Days360);
			functionIds.Add("TODAY", FunctionId.Today);
			functionIds.Add("VDB", FunctionId.Vdb);
			functionIds.Add("MEDIAN", FunctionId.Median);
			functionIds.Add("SUMPRODUCT", FunctionId.SumProduct);
			functionIds.Add("SINH", FunctionId.Sinh);
			functionIds.Add("COSH", FunctionId.Cosh);
			functionIds.Add("TANH", FunctionId.Tanh);
			functionIds.Add("ASINH", FunctionId.Asinh);
			functionIds.Add("ACOSH", FunctionId.Acosh);
			functionIds.Add("ATANH", FunctionId.Atanh);
			functionIds.Add("DGET", FunctionId.DGet);
			functionIds.Add("INFO", FunctionId.Info);
			functionIds.Add("DB", FunctionId.Db);
			functionIds.Add("FREQUENCY", FunctionId.Frequency);
			// ERROR.TYPE keeps its dot in the key. Normalisation strips only a leading _XLFN., so
			// an inner dot is matched literally.
			functionIds.Add("ERROR.TYPE", FunctionId.ErrorType);
			functionIds.Add("AVEDEV", FunctionId.AveDev);
			functionIds.Add("BETADIST", FunctionId.BetaDist);
			functionIds.Add("GAMMALN", FunctionId.GammaLn);
			functionIds.Add("BETAINV", FunctionId.BetaInv);
			functionIds.Add("BINOMDIST", FunctionId.BinomDist);
			functionIds.Add("CHIDIST", FunctionId.ChiDist);
			functionIds.Add("COMBIN", FunctionId.Combin);
			functionIds.Add("CONFIDENCE", FunctionId.Confidence);
			functionIds.Add("CRITBINOM", FunctionId.CritBinom);
			functionIds.Add("EVEN", FunctionId.Even);
			functionIds.Add("EXPONDIST", FunctionId.ExponDist);
			functionIds.Add("FDIST", FunctionId.FDist);
			functionIds.Add("FINV", FunctionId.FInv);
			functionIds.Add("FISHER", FunctionId.Fisher);
			functionIds.Add("FISHERINV", FunctionId.FisherInv);
			functionIds.Add("FLOOR", FunctionId.Floor);
			functionIds.Add("GAMMADIST", FunctionId.GammaDist);
			functionIds.Add("GAMMAINV", FunctionId.GammaInv);
			functionIds.Add("CEILING", FunctionId.Ceiling);
			functionIds.Add("HYPGEOMDIST", FunctionId.HypGeomDist);
			functionIds.Add("NEGBINOMDIST", FunctionId.NegBinomDist);
			functionIds.Add("NORMDIST", FunctionId.NormDist);
			functionIds.Add("NORMSDIST", FunctionId.NormSDist);
			functionIds.Add("NORMINV", FunctionId.NormInv);
			functionIds.Add("NORMSINV", FunctionId.NormSInv);
			functionIds.Add("STANDARDIZE", FunctionId.Standardize);
			functionIds.Add("ODD", FunctionId.Odd);
			functionIds.Add("PERMUT", FunctionId.Permut);
			functionIds.Add("POISSON", FunctionId.Poisson);
			functionIds.Add("TDIST", FunctionId.TDist);
			functionIds.Add("WEIBULL", FunctionId.Weibull);
			functionIds.Add("SUMXMY2", FunctionId.SumXMY2);
			functionIds.Add("SUMX2MY2", FunctionId.SumX2MY2);
			functionIds.Add("SUMX2PY2", FunctionId.SumX2PY2);
			functionIds.Add("CHITEST", FunctionId.ChiTest);
			functionIds.Add("CORREL", FunctionId.Correl);
			functionIds.Add("COVAR", FunctionId.Covar);
			functionIds.Add("FORECAST", FunctionId.Forecast);
			functionIds.Add("FTEST", FunctionId.FTest);
			functionIds.Add("INTERCEPT", FunctionId.Intercept);
			functionIds.Add("PEARSON", FunctionId.Pearson);
			functionIds.Add("RSQ", FunctionId.Rsq);
			functionIds.Add("STEYX", FunctionId.SteYX);
			functionIds.Add("SLOPE", FunctionId.Slope);
			functionIds.Add("TTEST", FunctionId.TTest);
			functionIds.Add("PROB", FunctionId.Prob);
			functionIds.Add("DEVSQ", FunctionId.DevSq);
			functionIds.Add("GEOMEAN", FunctionId.GeoMean);
			functionIds.Add("HARMEAN", FunctionId.HarMean);
			functionIds.Add("SUMSQ", FunctionId.SumSq);
			functionIds.Add("KURT", FunctionId.Kurt);
			functionIds.Add("SKEW", FunctionId.Skew);
			functionIds.Add("ZTEST", FunctionId.ZTest);
			functionIds.Add("LARGE", FunctionId.Large);
			functionIds.Add("SMALL", FunctionId.Small);
			functionIds.Add("QUARTILE", FunctionId.Quartile);
			functionIds.Add("PERCENTILE", FunctionId.Percentile);
			functionIds.Add("PERCENTRANK", FunctionId.PercentRank);
			functionIds.Add("MODE", FunctionId.Mode);
			functionIds.Add("TRIMMEAN", FunctionId.TrimMean);
			functionIds.Add("TINV", FunctionId.TInv);
			functionIds.Add("CONCATENATE", FunctionId.Concatenate);
			functionIds.Add("POWER", FunctionId.Power);
			functionIds.Add("RADIANS", FunctionId.Radians);
			functionIds.Add("DEGREES", FunctionId.Degrees);
			functionIds.Add("SUBTOTAL", FunctionId.Subtotal);
			functionIds.Add("SUMIF", FunctionId.SumIf);
			functionIds.Add("COUNTIF", FunctionId.CountIf);
			functionIds.Add("COUNTBLANK", FunctionId.CountBlank);
			functionIds.Add("ISPMT", FunctionId.IsPmt);
			functionIds.Add("DATEDIF", FunctionId.DateDif);
			functionIds.Add("DATESTRING", FunctionId.DateString);
			functionIds.Add("NUMBERSTRING", FunctionId.NumberString);
			functionIds.Add("ROMAN", FunctionId.Roman);
			functionIds.Add("GETPIVOTDATA", FunctionId.GetPivotData);
			functionIds.Add("HYPERLINK", FunctionId.Hyperlink);
			functionIds.Add("PHONETIC", FunctionId.Phonetic);
			functionIds.Add("AVERAGEA", FunctionId.AverageA);
			functionIds.Add("MAXA", FunctionId.MaxA);
			functionIds.Add("MINA", FunctionId.MinA);
			functionIds.Add("STDEVPA", FunctionId.StDevPA);
			functionIds.Add("VARPA", FunctionId.VarPA);
			functionIds.Add("STDEVA", FunctionId.StDevA);
			functionIds.Add("VARA", FunctionId.VarA);
			functionIds.Add("ISEVEN", FunctionId.IsEven);
			functionIds.Add("ISODD", FunctionId.IsOdd);
			functionIds.Add("MROUND", FunctionId.MRound);
			functionIds.Add("XNPV", FunctionId.Xnpv);
			functionIds.Add("EDATE", FunctionId.EDate);
			functionIds.Add("EOMONTH", FunctionId.EOMonth);
			functionIds.Add("WORKDAY", FunctionId.WorkDay);
			functionIds.Add("NETWORKDAYS", FunctionId.NetworkDays);
			functionIds.Add("YEARFRAC", FunctionId.YearFrac);
			functionIds.Add("ACCRINT", FunctionId.AccrInt);
			functionIds.Add("ACCRINTM", FunctionId.AccrIntM);
			functionIds.Add("AMORDEGRC", FunctionId.AmorDegrc);
			functionIds.Add("AMORLINC", FunctionId.AmorLinc);
			functionIds.Add("COUPDAYBS", FunctionId.CoupDayBs);
			functionIds.Add("COUPDAYS", FunctionId.CoupDays);
			functionIds.Add("COUPDAYSNC", FunctionId.CoupDaysNc);
			functionIds.Add("COUPNCD", FunctionId.CoupNcd);
			functionIds.Add("COUPNUM", FunctionId.CoupNum);
			functionIds.Add("COUPPCD", FunctionId.CoupPcd);
			functionIds.Add("DISC", FunctionId.Disc);
			functionIds.Add("DOLLARDE", FunctionId.DollarDe);
			functionIds.Add("DOLLARFR", FunctionId.DollarFr);
			functionIds.Add("DURATION", FunctionId.Duration);
			functionIds.Add("EFFECT", FunctionId.Effect);
			functionIds.Add("FVSCHEDULE", FunctionId.FvSchedule);
			functionIds.Add("INTRATE", FunctionId.IntRate);
			functionIds.Add("MDURATION", FunctionId.MDuration);
			functionIds.Add("MIRR", FunctionId.Mirr);
			functionIds.Add("NOMINAL", FunctionId.Nominal);
			functionIds.Add("ODDFPRICE", FunctionId.OddFPrice);
			functionIds.Add("ODDFYIELD", FunctionId.OddFYield);
			functionIds.Add("ODDLPRICE", FunctionId.OddLPrice);
			functionIds.Add("ODDLYIELD", FunctionId.OddLYield);
			functionIds.Add("RANDBETWEEN", FunctionId.RandBetween);
			functionIds.Add("PRICE", FunctionId.Price);
			functionIds.Add("PRICEDISC", FunctionId.PriceDisc);
			functionIds.Add("PRICEMAT", FunctionId.PriceMat);
			functionIds.Add("RECEIVED", FunctionId.Received);
			functionIds.Add("TBILLEQ", FunctionId.TBillEq);
			functionIds.Add("TBILLPRICE", FunctionId.TBillPrice);
			functionIds.Add("TBILLYIELD", FunctionId.TBillYield);
			functionIds.Add("YIELD", FunctionId.Yield);
			functionIds.Add("YIELDDISC", FunctionId.YieldDisc);
			functionIds.Add("YIELDMAT", FunctionId.YieldMat);
			functionIds.Add("CUMIPMT", FunctionId.CumIpmt);
			functionIds.Add("CUMPRINC", FunctionId.CumPrinc);
			functionIds.Add("WEEKNUM", FunctionId.WeekNum);
			functionIds.Add("IMSUB", FunctionId.ImSub);
			functionIds.Add("IMSQRT", FunctionId.ImSqrt);
			functionIds.Add("IMSIN", FunctionId.ImSin);
			functionIds.Add("IMDIV", FunctionId.ImDiv);
			functionIds.Add("IMPOWER", FunctionId.ImPower);
			functionIds.Add("IMABS", FunctionId.ImAbs);
			functionIds.Add("IMLN", FunctionId.ImLn);
			functionIds.Add("IMLOG2", FunctionId.ImLog2);
			functionIds.Add("IMLOG10", FunctionId.ImLog10);
			functionIds.Add("IMCOS", FunctionId.ImCos);
			functionIds.Add("IMEXP", FunctionId.ImExp);
			functionIds.Add("IMARGUMENT", FunctionId.ImArgument);
			functionIds.Add("IMCONJUGATE", FunctionId.ImConjugate);
			functionIds.Add("IMAGINARY", FunctionId.Imaginary);
			functionIds.Add("IMREAL", FunctionId.ImReal);
			functionIds.Add("COMPLEX", FunctionId.Complex);
			functionIds.Add("IMSUM", FunctionId.ImSum);
			functionIds.Add("IMPRODUCT", FunctionId.ImProduct);
			functionIds.Add("HEX2BIN", FunctionId.Hex2Bin);
			functionIds.Add("HEX2DEC", FunctionId.Hex2Dec);
			functionIds.Add("HEX2OCT", FunctionId.Hex2Oct);
			functionIds.Add("DEC2BIN", FunctionId.Dec2Bin);
			functionIds.Add("DEC2HEX", FunctionId.Dec2Hex);
			functionIds.Add("DEC2OCT", FunctionId.Dec2Oct);
			functionIds.Add("OCT2BIN", FunctionId.Oct2Bin);
			functionIds.Add("OCT2HEX", FunctionId.Oct2Hex);
			functionIds.Add("OCT2DEC", FunctionId.Oct2Dec);
			functionIds.Add("BIN2DEC", FunctionId.Bin2Dec);
			functionIds.Add("BIN2OCT", FunctionId.Bin2Oct);
			functionIds.Add("BIN2HEX", FunctionId.Bin2Hex);
			functionIds.Add("GESTEP", FunctionId.GeStep);
			functionIds.Add("ERF", FunctionId.Erf);
			functionIds.Add("ERFC", FunctionId.Erfc);
			functionIds.Add("DELTA", FunctionId.Delta);
			functionIds.Add("BESSELJ", FunctionId.BesselJ);
			functionIds.Add("BESSELK", FunctionId.BesselK);
			functionIds.Add("BESSELY", FunctionId.BesselY);
			functionIds.Add("BESSELI", FunctionId.BesselI);
			functionIds.Add("AVERAGEIF", FunctionId.AverageIf);
			functionIds.Add("CHIINV", FunctionId.ChiInv);
			functionIds.Add("LOGINV", FunctionId.LogInv);
			functionIds.Add("LOGNORMDIST", FunctionId.LogNormDist);
			functionIds.Add("FACTDOUBLE", FunctionId.FactDouble);
			functionIds.Add("GCD", FunctionId.Gcd);
			functionIds.Add("LCM", FunctionId.Lcm);
			functionIds.Add("MULTINOMIAL", FunctionId.Multinomial);
			functionIds.Add("QUOTIENT", FunctionId.Quotient);
			functionIds.Add("SERIESSUM", FunctionId.SeriesSum);
			functionIds.Add("SQRTPI", FunctionId.SqrtPi);
			functionIds.Add("FINDB", FunctionId.FindB);
			functionIds.Add("LEFTB", FunctionId.LeftB);
			functionIds.Add("LENB", FunctionId.LenB);
			functionIds.Add("MIDB", FunctionId.MidB);
			functionIds.Add("REPLACEB", FunctionId.ReplaceB);
			functionIds.Add("RIGHTB", FunctionId.RightB);
			functionIds.Add("SEARCHB", FunctionId.SearchB);
			// IFERROR, COUNTIFS, SUMIFS and AVERAGEIFS are ordinary keys. A request written as
			// "_XLFN.SUMIFS" reaches them only through FindByName's second, normalised round.
			functionIds.Add("IFERROR", FunctionId.IfError);
			functionIds.Add("COUNTIFS", FunctionId.CountIfs);
			functionIds.Add("SUMIFS", FunctionId.SumIfs);
			functionIds.Add("AVERAGEIFS", FunctionId.AverageIfs);
		}

		/// <summary>
		/// Maps an id to a new FunctionInfo carrying its canonical name and pattern string. It is
		/// called only from GetByIndex, inside the lock. Ids with no case, FunctionId.None among
		/// them, fall to default and get null. Every pattern is a dash-separated string passed
		/// unchanged to ParameterPatternFactory.Create. It is either a lone "V", or five fields
		/// (two numbers, then three groups of the letters V, R and A), or six fields ending in a
		/// number. In each multi-field pattern here the first number is at most the second, and the
		/// fourth and fifth fields are equally long.
		/// </summary>
		private static FunctionInfo Create(FunctionId id)
		{
			switch (id)
			{
			// Each name string here must equal its functionIds key for Index to round-trip. For
			// example, "COUNT" here and the "COUNT" key above make
			// GetByIndex((int)FunctionId.Count).Index return Count.
			case FunctionId.Count:
				return new FunctionInfo("COUNT", "0-255-V-R-A");
			case FunctionId.If:
				return new FunctionInfo("IF", "2-3-R-VR-VV");
			case FunctionId.IsNa:
				return new FunctionInfo("ISNA", "1-1-V-V-V");
			case FunctionId.IsError:
				return new FunctionInfo("ISERROR", "1-1-V-V-V");
			// Many entries share one pattern string. SUM, COUNT, COUNTA, PRODUCT and SUMSQ use
			// "0-255-V-R-A", and AVERAGE, MIN, MAX and most statistics use the same with a leading
			// 1. Each construction still parses its own copy.
			case FunctionId.Sum:
				return new FunctionInfo("SUM", "0-255-V-R-A");
			case FunctionId.Average:
				return new FunctionInfo("AVERAGE", "1-255-V-R-A");
			case FunctionId.Min:
				return new FunctionInfo("MIN", "1-255-V-R-A");
			case FunctionId.Max:
				return new FunctionInfo("MAX", "1-255-V-R-A");
			case FunctionId.Row:
				return new FunctionInfo("ROW", "0-1-V-R-R");
			case FunctionId.Column:
				return new FunctionInfo("COLUMN", "0-1-V-R-R");
			// NA, PI, TRUE, FALSE, RAND, NOW, TODAY, BREAK and NEXT use the single-field pattern
			// "V" instead of the five-field form.
			case FunctionId.Na:
				return new FunctionInfo("NA", "V");
			case FunctionId.Npv:
				return new FunctionInfo("NPV", "2-255-V-VR-VA");
			case FunctionId.StDev:
				return new FunctionInfo("STDEV", "1-255-V-R-A");
			case FunctionId.Dollar:
				return new FunctionInfo("DOLLAR", "1-2-V-V-V");
			case FunctionId.Fixed:
				return new FunctionInfo("FIXED", "1-3-V-V-V");
			case FunctionId.Sin:
				return new FunctionInfo("SIN", "1-1-V-V-V");
			case FunctionId.Cos:
				return new FunctionInfo("COS", "1-1-V-V-V");
			case FunctionId.Tan:
				return new FunctionInfo("TAN", "1-1-V-V-V");
			case FunctionId.Atan:
				return new FunctionInfo("ATAN", "1-1-V-V-V");
			case FunctionId.Pi:
				return new FunctionInfo("PI", "V");
			case FunctionId.Sqrt:
				return new FunctionInfo("SQRT", "1-1-V-V-V");
			case FunctionId.Exp:
				return new FunctionInfo("EXP", "1-1-V-V-V");
			case FunctionId.Ln:
				return new FunctionInfo("LN", "1-1-V-V-V");
			case FunctionId.Log10:
				return new FunctionInfo("LOG10", "1-1-V-V-V");
			case FunctionId.Abs:
				return new FunctionInfo("ABS", "1-1-V-V-V");
			case FunctionId.Int:
				return new FunctionInfo("INT", "1-1-V-V-V");
			case FunctionId.Sign:
				return new FunctionInfo("SIGN", "1-1-V-V-V");
			case FunctionId.Round:
				return new FunctionInfo("ROUND", "2-2-V-V-V");
			case FunctionId.Lookup:
				return new FunctionInfo("LOOKUP", "2-3-V-VR-VA");
			// INDEX is one of the few entries whose third field is R; OFFSET, CHOOSE, INDIRECT and
			// IF share this. Most entries have V there, while LINEST, TREND, LOGEST, GROWTH,
			// TRANSPOSE, MINVERSE, MMULT and FREQUENCY have A.
			case FunctionId.Index:
				return new FunctionInfo("INDEX", "2-4-R-RV-AV");
			case FunctionId.Rept:
				return new FunctionInfo("REPT", "2-2-V-V-V");
			case FunctionId.Mid:
				return new FunctionInfo("MID", "3-3-V-V-V");
			case FunctionId.Len:
				return new FunctionInfo("LEN", "1-1-V-V-V");
			case FunctionId.Value:
				return new FunctionInfo("VALUE", "1-1-V-V-V");
			case FunctionId.True:
				return new FunctionInfo("TRUE", "V");
			case FunctionId.False:
				return new FunctionInfo("FALSE", "V");
			case FunctionId.And:
				return new FunctionInfo("AND", "1-255-V-R-A");
			case FunctionId.Or:
				return new FunctionInfo("OR", "1-255-V-R-A");
			case FunctionId.Not:
				return new FunctionInfo("NOT", "1-1-V-V-V");
			case FunctionId.Mod:
				return new FunctionInfo("MOD", "2-2-V-V-V");
			case FunctionId.DCount:
				return new FunctionInfo("DCOUNT", "3-3-V-R-A");
			case FunctionId.DSum:
				return new FunctionInfo("DSUM", "3-3-V-R-A");
			case FunctionId.DAverage:
				return new FunctionInfo("DAVERAGE", "3-3-V-R-A");
			case FunctionId.DMin:
				return new FunctionInfo("DMIN", "3-3-V-R-A");
			case FunctionId.DMax:
				return new FunctionInfo("DMAX", "3-3-V-R-A");
			case FunctionId.DStDev:
				return new FunctionInfo("DSTDEV", "3-3-V-R-A");
			case FunctionId.Var:
				return new FunctionInfo("VAR", "1-255-V-R-A");
			case FunctionId.DVar:
				return new FunctionInfo("DVAR", "3-3-V-R-A");
			case FunctionId.Text:
				return new FunctionInfo("TEXT", "2-2-V-V-V");
			// LINEST and LOGEST have three-letter groups, TREND and GROWTH four-letter ones,
			// though all four share the 1-4 range. Copy a neighbouring pattern only after checking
			// each of its fields.
			case FunctionId.Linest:
				return new FunctionInfo("LINEST", "1-4-A-RRV-AAV");
			case FunctionId.Trend:
				return new FunctionInfo("TREND", "1-4-A-RRRV-AAAV");
			case FunctionId.Logest:
				return new FunctionInfo("LOGEST", "1-4-A-RRV-AAV");
			case FunctionId.Growth:
				return new FunctionInfo("GROWTH", "1-4-A-RRRV-AAAV");
			case FunctionId.Pv:
				return new FunctionInfo("PV", "3-5-V-V-V");
			case FunctionId.Fv:
				return new FunctionInfo("FV", "3-5-V-V-V");
			case FunctionId.NPer:
				return new FunctionInfo("NPER", "3-5-V-V-V");
			case FunctionId.Pmt:
				return new FunctionInfo("PMT", "3-5-V-V-V");
			case FunctionId.Rate:
				return new FunctionInfo("RATE", "3-6-V-V-V");
			// MIRR sits between RATE and IRR. Case order does not change which case runs, but a
			// FunctionId may label only one case, because C# rejects duplicate case labels in a
			// switch.
			case FunctionId.Mirr:
				return new FunctionInfo("MIRR", "3-3-V-RV-AV");
			case FunctionId.Irr:
				return new FunctionInfo("IRR", "1-2-V-RV-AV");
			case FunctionId.Rand:
				return new FunctionInfo("RAND", "V");
			case FunctionId.Match:
				return new FunctionInfo("MATCH", "2-3-V-VR-VA");
			case FunctionId.Date:
				return new FunctionInfo("DATE", "3-3-V-V-V");
			case FunctionId.Time:
				return new FunctionInfo("TIME", "3-3-V-V-V");
			case FunctionId.Day:
				return new FunctionInfo("DAY", "1-1-V-V-V");
			case FunctionId.Month:
				return new FunctionInfo("MONTH", "1-1-V-V-V");
			case FunctionId.Year:
				return new FunctionInfo("YEAR", "1-1-V-V-V");
			case FunctionId.Weekday:
				return new FunctionInfo("WEEKDAY", "1-2-V-V-V");
			case FunctionId.Hour:
				return new FunctionInfo("HOUR", "1-1-V-V-V");
			case FunctionId.Minute:
				return new FunctionInfo("MINUTE", "1-1-V-V-V");
			case FunctionId.Second:
				return new FunctionInfo("SECOND", "1-1-V-V-V");
			case FunctionId.Now:
				return new FunctionInfo("NOW", "V");
			case FunctionId.Areas:
				return new FunctionInfo("AREAS", "1-1-V-R-A");
			case FunctionId.Rows:
				return new FunctionInfo("ROWS", "1-1-V-R-A");
			case FunctionId.Columns:
				return new FunctionInfo("COLUMNS", "1-1-V-R-A");
			case FunctionId.Offset:
				return new FunctionInfo("OFFSET", "3-5-R-RV-AV");
			case FunctionId.Search:
				return new FunctionInfo("SEARCH", "2-3-V-V-V");
			case FunctionId.Transpose:
				return new FunctionInfo("TRANSPOSE", "1-1-A-A-A");
			case FunctionId.Type:
				return new FunctionInfo("TYPE", "1-1-V-V-V");
			case FunctionId.Atan2:
				return new FunctionInfo("ATAN2", "2-2-V-V-V");
			case FunctionId.Asin:
				return new FunctionInfo("ASIN", "1-1-V-V-V");
			case FunctionId.Acos:
				return new FunctionInfo("ACOS", "1-1-V-V-V");
			case FunctionId.Choose:
				return new FunctionInfo("CHOOSE", "2-255-R-VR-VA");
			// HLOOKUP and VLOOKUP have identical patterns, with four-letter groups for their 3-4
			// range.
			case FunctionId.HLookup:
				return new FunctionInfo("HLOOKUP", "3-4-V-VRRV-VAAV");
			case FunctionId.VLookup:
				return new FunctionInfo("VLOOKUP", "3-4-V-VRRV-VAAV");
			case FunctionId.IsRef:
				return new FunctionInfo("ISREF", "1-1-V-R-R");
			case FunctionId.Log:
				return new FunctionInfo("LOG", "1-2-V-V-V");
			case FunctionId.Char:
				return new FunctionInfo("CHAR", "1-1-V-V-V");
			case FunctionId.Lower:
				return new FunctionInfo("LOWER", "1-1-V-V-V");
			case FunctionId.Upper:
				return new FunctionInfo("UPPER", "1-1-V-V-V");
			case FunctionId.Proper:
				return new FunctionInfo("PROPER", "1-1-V-V-V");
			case FunctionId.Left:
				return new FunctionInfo("LEFT", "1-2-V-V-V");
			case FunctionId.Right:
				return new FunctionInfo("RIGHT", "1-2-V-V-V");
			case FunctionId.Exact:
				return new FunctionInfo("EXACT", "2-2-V-V-V");
			case FunctionId.Trim:
				return new FunctionInfo("TRIM", "1-1-V-V-V");
			case FunctionId.Replace:
				return new FunctionInfo("REPLACE", "4-4-V-V-V");
			case FunctionId.Substitute:
				return new FunctionInfo("SUBSTITUTE", "3-4-V-V-V");
			case FunctionId.Code:
				return new FunctionInfo("CODE", "1-1-V-V-V");
			case FunctionId.Find:
				return new FunctionInfo("FIND", "2-3-V-V-V");
			case FunctionId.Cell:
				return new FunctionInfo("CELL", "1-2-V-VR-VR");
			case FunctionId.IsErr:
				return new FunctionInfo("ISERR", "1-1-V-V-V");
			case FunctionId.IsText:
				return new FunctionInfo("ISTEXT", "1-1-V-V-V");
			case FunctionId.IsNumber:
				return new FunctionInfo("ISNUMBER", "1-1-V-V-V");
			case FunctionId.IsBlank:
				return new FunctionInfo("ISBLANK", "1-1-V-V-V");
			case FunctionId.T:
				return new FunctionInfo("T", "1-1-V-R-V");
			case FunctionId.N:
				return new FunctionInfo("N", "1-1-V-R-V");
			case FunctionId.DateValue:
				return new FunctionInfo("DATEVALUE", "1-1-V-V-V");
			case FunctionId.TimeValue:
				return new FunctionInfo("TIMEVALUE", "1-1-V-V-V");
			case FunctionId.Sln:
				return new FunctionInfo("SLN", "3-3-V-V-V");
			case FunctionId.Syd:
				return new FunctionInfo("SYD", "4-4-V-V-V");
			case FunctionId.Ddb:
				return new FunctionInfo("DDB", "4-5-V-V-V");
			case FunctionId.Indirect:
				return new FunctionInfo("INDIRECT", "1-2-R-V-V");
			case FunctionId.Clean:
				return new FunctionInfo("CLEAN", "1-1-V-V-V");
			case FunctionId.MDeterm:
				return new FunctionInfo("MDETERM", "1-1-V-A-A");
			case FunctionId.MInverse:
				return new FunctionInfo("MINVERSE", "1-1-A-A-A");
			case FunctionId.MMult:
				return new FunctionInfo("MMULT", "2-2-A-A-A");
			case FunctionId.IPmt:
				return new FunctionInfo("IPMT", "4-6-V-V-V");
			case FunctionId.PPmt:
				return new FunctionInfo("PPMT", "4-6-V-V-V");
			case FunctionId.CountA:
				return new FunctionInfo("COUNTA", "0-255-V-R-A");
			// Entries from CANCEL.KEY through GET.BAR, the other GET.* names, and NOTE have no key
			// in functionIds. They are built only when asked for by id. FindByName returns null
			// for these names unless they sit in customFunctions, and the cached entry's Index
			// reads None.
			case FunctionId.CancelKey:
				return new FunctionInfo("CANCEL.KEY", "1-2-V-VR-VA");
			case FunctionId.For:
				return new FunctionInfo("FOR", "3-4-V-V-V");
			case FunctionId.While:
				return new FunctionInfo("WHILE", "1-1-V-V-V");
			case FunctionId.Break:
				return new FunctionInfo("BREAK", "V");
			case FunctionId.Next:
				return new FunctionInfo("NEXT", "V");
			case FunctionId.Initiate:
				return new FunctionInfo("INITIATE", "2-2-V-V-V");
			case FunctionId.Request:
				return new FunctionInfo("REQUEST", "2-2-V-V-V");
			case FunctionId.Poke:
				return new FunctionInfo("POKE", "1-2-V-V-V");
			case FunctionId.Execute:
				return new FunctionInfo("EXECUTE", "2-2-V-V-V");
			case FunctionId.Terminate:
				return new FunctionInfo("TERMINATE", "1-1-V-V-V");
			case FunctionId.Restart:
				return new FunctionInfo("RESTART", "0-1-V-V-V");
			case FunctionId.Help:
				return new FunctionInfo("HELP", "0-1-V-V-V");
			case FunctionId.GetBar:
				return new FunctionInfo("GET.BAR", "4-4-V-V-V");
			case FunctionId.Product:
				return new FunctionInfo("PRODUCT", "0-255-V-R-A");
			case FunctionId.Fact:
				return new FunctionInfo("FACT", "1-1-V-V-V");
			case FunctionId.GetCell:
				return new FunctionInfo("GET.CELL", "1-2-V-VR-VA");
			case FunctionId.GetWorkspace:
				return new FunctionInfo("GET.WORKSPACE", "1-1-V-V-V");
			case FunctionId.GetWindow:
				return new FunctionInfo("GET.WINDOW", "1-2-V-V-V");
			case FunctionId.GetDocument:
				return new FunctionInfo("GET.DOCUMENT", "1-2-V-V-V");
			case FunctionId.DProduct:
				return new FunctionInfo("DPRODUCT", "3-3-V-R-A");
			case FunctionId.IsNonText:
				return new FunctionInfo("ISNONTEXT", "1-1-V-V-V");
			case FunctionId.GetNote:
				return new FunctionInfo("GET.NOTE", "1-1-V-V-V");
			case FunctionId.Note:
				return new FunctionInfo("NOTE", "1-1-V-V-V");
			case FunctionId.StDevP:
				return new FunctionInfo("STDEVP", "1-255-V-R-A");
			case FunctionId.VarP:
				return new FunctionInfo("VARP", "1-255-V-R-A");
			case FunctionId.DStDevP:
				return new FunctionInfo("DSTDEVP", "3-3-V-R-A");
			case FunctionId.DVarP:
				return new FunctionInfo("DVARP", "3-3-V-R-A");
			case FunctionId.Trunc:
				return new FunctionInfo("TRUNC", "1-2-V-V-V");
			case FunctionId.IsLogical:
				return new FunctionInfo("ISLOGICAL", "1-1-V-V-V");
			case FunctionId.DCountA:
				return new FunctionInfo("DCOUNTA", "3-3-V-R-A");
			case FunctionId.UsDollar:
				return new FunctionInfo("USDOLLAR", "1-2-V-V-V");
			case FunctionId.FindB:
				return new FunctionInfo("FINDB", "2-3-V-V-V");
			case FunctionId.SearchB:
				return new FunctionInfo("SEARCHB", "2-3-V-V-V");
			case FunctionId.ReplaceB:
				return new FunctionInfo("REPLACEB", "4-4-V-V-V");
			case FunctionId.LeftB:
				return new FunctionInfo("LEFTB", "1-2-V-V-V");
			case FunctionId.RightB:
				return new FunctionInfo("RIGHTB", "1-2-V-V-V");
			case FunctionId.MidB:
				return new FunctionInfo("MIDB", "3-3-V-V-V");
			case FunctionId.LenB:
				return new FunctionInfo("LENB", "1-1-V-V-V");
			case FunctionId.RoundUp:
				return new FunctionInfo("ROUNDUP", "2-2-V-V-V");
			case FunctionId.RoundDown:
				return new FunctionInfo("ROUNDDOWN", "2-2-V-V-V");
			case FunctionId.Asc:
				return new FunctionInfo("ASC", "1-1-V-V-V");
			// WIDECHAR is the name that both the WIDECHAR and the DBCS keys lead to.
			case FunctionId.WideChar:
				return new FunctionInfo("WIDECHAR", "1-1-V-V-V");
			case FunctionId.Rank:
				return new FunctionInfo("RANK", "2-3-V-VRV-VAV");
			case FunctionId.Address:
				return new FunctionInfo("ADDRESS", "2-5-V-V-V");
			case FunctionId.Days360:
				return new FunctionInfo("DAYS360", "2-3-V-V-V");
			case FunctionId.Today:
				return new FunctionInfo("TODAY", "V");
			case FunctionId.Vdb:
				return new FunctionInfo("VDB", "5-7-V-V-V");
			case FunctionId.Median:
				return new FunctionInfo("MEDIAN", "1-255-V-R-A");
			case FunctionId.SumProduct:
				return new FunctionInfo("SUMPRODUCT", "1-255-V-A-A");
			case FunctionId.Sinh:
				return new FunctionInfo("SINH", "1-1-V-V-V");
			case FunctionId.Cosh:
				return new FunctionInfo("COSH", "1-1-V-V-V");
			case FunctionId.Tanh:
				return new FunctionInfo("TANH", "1-1-V-V-V");
			case FunctionId.Asinh:
				return new FunctionInfo("ASINH", "1-1-V-V-V");
			case FunctionId.Acosh:
				return new FunctionInfo("ACOSH", "1-1-V-V-V");
			case FunctionId.Atanh:
				return new FunctionInfo("ATANH", "1-1-V-V-V");
			case FunctionId.DGet:
				return new FunctionInfo("DGET", "3-3-V-R-A");
			case FunctionId.Info:
				return new FunctionInfo("INFO", "1-1-V-V-V");
			case FunctionId.Db:
				return new FunctionInfo("DB", "4-5-V-V-V");
			case FunctionId.Frequency:
				// FREQUENCY uses A as its third field with single-letter R and A groups.
				return new FunctionInfo("FREQUENCY", "2-2-A-R-A");
			case FunctionId.ErrorType:
				return new FunctionInfo("ERROR.TYPE", "1-1-V-V-V");
			case FunctionId.GetWorkbook:
				return new FunctionInfo("GET.WORKBOOK", "1-2-V-V-V");
			case FunctionId.AveDev:
				return new FunctionInfo("AVEDEV", "1-255-V-R-A");
			case FunctionId.BetaDist:
				return new FunctionInfo("BETADIST", "3-5-V-V-V");
			case FunctionId.GammaLn:
				return new FunctionInfo("GAMMALN", "1-1-V-V-V");
			case FunctionId.BetaInv:
				return new FunctionInfo("BETAINV", "3-5-V-V-V");
			case FunctionId.BinomDist:
				return new FunctionInfo("BINOMDIST", "4-4-V-V-V");
			case FunctionId.ChiDist:
				return new FunctionInfo("CHIDIST", "2-2-V-V-V");
			case FunctionId.ChiInv:
				return new FunctionInfo("CHIINV", "2-2-V-V-V");
			case FunctionId.Combin:
				return new FunctionInfo("COMBIN", "2-2-V-V-V");
			case FunctionId.Confidence:
				return new FunctionInfo("CONFIDENCE", "3-3-V-V-V");
			case FunctionId.CritBinom:
				return new FunctionInfo("CRITBINOM", "3-3-V-V-V");
			case FunctionId.Even:
				return new FunctionInfo("EVEN", "1-1-V-V-V");
			case FunctionId.ExponDist:
				return new FunctionInfo("EXPONDIST", "3-3-V-V-V");
			case FunctionId.FDist:
				return new FunctionInfo("FDIST", "3-3-V-V-V");
			case FunctionId.FInv:
				return new FunctionInfo("FINV", "3-3-V-V-V");
			case FunctionId.Fisher:
				return new FunctionInfo("FISHER", "1-1-V-V-V");
			case FunctionId.FisherInv:
				return new FunctionInfo("FISHERINV", "1-1-V-V-V");
			case FunctionId.Floor:
				return new FunctionInfo("FLOOR", "2-2-V-V-V");
			case FunctionId.GammaDist:
				return new FunctionInfo("GAMMADIST", "4-4-V-V-V");
			case FunctionId.GammaInv:
				return new FunctionInfo("GAMMAINV", "3-3-V-V-V");
			case FunctionId.Ceiling:
				return new FunctionInfo("CEILING", "2-2-V-V-V");
			case FunctionId.HypGeomDist:
				return new FunctionInfo("HYPGEOMDIST", "4-4-V-V-V");
			case FunctionId.LogNormDist:
				return new FunctionInfo("LOGNORMDIST", "3-3-V-V-V");
			case FunctionId.LogInv:
				return new FunctionInfo("LOGINV", "3-3-V-V-V");
			case FunctionId.NegBinomDist:
				return new FunctionInfo("NEGBINOMDIST", "3-3-V-V-V");
			case FunctionId.NormDist:
				return new FunctionInfo("NORMDIST", "4-4-V-V-V");
			case FunctionId.NormSDist:
				return new FunctionInfo("NORMSDIST", "1-1-V-V-V");
			case FunctionId.NormInv:
				return new FunctionInfo("NORMINV", "3-3-V-V-V");
			case FunctionId.NormSInv:
				return new FunctionInfo("NORMSINV", "1-1-V-V-V");
			case FunctionId.Standardize:
				return new FunctionInfo("STANDARDIZE", "3-3-V-V-V");
			case FunctionId.Odd:
				return new FunctionInfo("ODD", "1-1-V-V-V");
			case FunctionId.Permut:
				return new FunctionInfo("PERMUT", "2-2-V-V-V");
			case FunctionId.Poisson:
				return new FunctionInfo("POISSON", "3-3-V-V-V");
			case FunctionId.TDist:
				return new FunctionInfo("TDIST", "3-3-V-V-V");
			case FunctionId.Weibull:
				return new FunctionInfo("WEIBULL", "4-4-V-V-V");
			case FunctionId.SumXMY2:
				return new FunctionInfo("SUMXMY2", "2-2-V-A-A");
			case FunctionId.SumX2MY2:
				return new FunctionInfo("SUMX2MY2", "2-2-V-A-A");
			case FunctionId.SumX2PY2:
				return new FunctionInfo("SUMX2PY2", "2-2-V-A-A");
			case FunctionId.ChiTest:
				return new FunctionInfo("CHITEST", "2-2-V-A-A");
			case FunctionId.Correl:
				return new FunctionInfo("CORREL", "2-2-V-A-A");
			case FunctionId.Covar:
				return new FunctionInfo("COVAR", "2-2-V-A-A");
			case FunctionId.Forecast:
				return new FunctionInfo("FORECAST", "3-3-V-VA-VA");
			case FunctionId.FTest:
				return new FunctionInfo("FTEST", "2-2-V-A-A");
			case FunctionId.Intercept:
				return new FunctionInfo("INTERCEPT", "2-2-V-A-A");
			case FunctionId.Pearson:
				return new FunctionInfo("PEARSON", "2-2-V-A-A");
			case FunctionId.Rsq:
				return new FunctionInfo("RSQ", "2-2-V-A-A");
			case FunctionId.SteYX:
				return new FunctionInfo("STEYX", "2-2-V-A-A");
			case FunctionId.Slope:
				return new FunctionInfo("SLOPE", "2-2-V-A-A");
			case FunctionId.TTest:
				return new FunctionInfo("TTEST", "4-4-V-AAV-AAV");
			case FunctionId.Prob:
				return new FunctionInfo("PROB", "3-4-V-AAV-AAV");
			case FunctionId.DevSq:
				return new FunctionInfo("DEVSQ", "1-255-V-R-A");
			case FunctionId.GeoMean:
				return new FunctionInfo("GEOMEAN", "1-255-V-R-A");
			case FunctionId.HarMean:
				return new FunctionInfo("HARMEAN", "1-255-V-R-A");
			case FunctionId.SumSq:
				return new FunctionInfo("SUMSQ", "0-255-V-R-A");
			case FunctionId.Kurt:
				return new FunctionInfo("KURT", "1-255-V-R-A");
			case FunctionId.Skew:
				return new FunctionInfo("SKEW", "1-255-V-R-A");
			case FunctionId.ZTest:
				return new FunctionInfo("ZTEST", "2-3-V-RV-AV");
			case FunctionId.Large:
				return new FunctionInfo("LARGE", "2-2-V-RV-AV");
			case FunctionId.Small:
				return new FunctionInfo("SMALL", "2-2-V-RV-AV");
			case FunctionId.Quartile:
				return new FunctionInfo("QUARTILE", "2-2-V-RV-AV");
			case FunctionId.Percentile:
				return new FunctionInfo("PERCENTILE", "2-2-V-RV-AV");
			case FunctionId.PercentRank:
				return new FunctionInfo("PERCENTRANK", "2-2-V-RV-AV");
			case FunctionId.Mode:
				return new FunctionInfo("MODE", "1-255-V-A-A");
			case FunctionId.TrimMean:
				return new FunctionInfo("TRIMMEAN", "2-2-V-RV-AV");
			case FunctionId.TInv:
				return new FunctionInfo("TINV", "2-2-V-V-V");
			case FunctionId.Concatenate:
				// CONCATENATE's pattern, "0-255-V-V-V", is the same one CreateCustom gives every
				// custom entry.
				return new FunctionInfo("CONCATENATE", "0-255-V-V-V");
			case FunctionId.Power:
				return new FunctionInfo("POWER", "2-2-V-V-V");
			case FunctionId.Radians:
				return new FunctionInfo("RADIANS", "1-1-V-V-V");
			case FunctionId.Degrees:
				return new FunctionInfo("DEGREES", "1-1-V-V-V");
			case FunctionId.Subtotal:
				return new FunctionInfo("SUBTOTAL", "2-255-V-VR-VA");
			// SUMIF and AVERAGEIF share "2-3-V-RVR-AVA". COUNTIF uses the same letter groups but a
			// fixed 2-2 range.
			case FunctionId.SumIf:
				return new FunctionInfo("SUMIF", "2-3-V-RVR-AVA");
			case FunctionId.CountIf:
				return new FunctionInfo("COUNTIF", "2-2-V-RVR-AVA");
			case FunctionId.CountBlank:
				return new FunctionInfo("COUNTBLANK", "1-1-V-R-A");
			case FunctionId.IsPmt:
				return new FunctionInfo("ISPMT", "4-4-V-V-V");
			case FunctionId.DateDif:
				return new FunctionInfo("DATEDIF", "3-3-V-V-V");
			case FunctionId.DateString:
				return new FunctionInfo("DATESTRING", "1-1-V-V-V");
			case FunctionId.NumberString:
				return new FunctionInfo("NUMBERSTRING", "2-2-V-V-V");
			case FunctionId.Roman:
				return new FunctionInfo("ROMAN", "1-2-V-V-V");
			case FunctionId.GetPivotData:
				// GETPIVOTDATA's fourth and fifth groups are identical, both "VRV", unlike most
				// entries, whose fifth group differs from the fourth.
				return new FunctionInfo("GETPIVOTDATA", "2-255-V-VRV-VRV");
			case FunctionId.Hyperlink:
				return new FunctionInfo("HYPERLINK", "1-2-V-V-V");
			case FunctionId.Phonetic:
				return new FunctionInfo("PHONETIC", "1-1-V-R-A");
			case FunctionId.AverageA:
				return new FunctionInfo("AVERAGEA", "1-255-V-R-A");
			case FunctionId.MaxA:
				return new FunctionInfo("MAXA", "1-255-V-R-A");
			case FunctionId.MinA:
				return new FunctionInfo("MINA", "1-255-V-R-A");
			case FunctionId.StDevPA:
				return new FunctionInfo("STDEVPA", "1-255-V-R-A");
			case FunctionId.VarPA:
				return new FunctionInfo("VARPA", "1-255-V-R-A");
			case FunctionId.StDevA:
				return new FunctionInfo("STDEVA", "1-255-V-R-A");
			case FunctionId.VarA:
				return new FunctionInfo("VARA", "1-255-V-R-A");
			case FunctionId.Hex2Bin:
				return new FunctionInfo("HEX2BIN", "1-2-V-V-V");
			case FunctionId.Hex2Dec:
				return new FunctionInfo("HEX2DEC", "1-1-V-V-V");
			case FunctionId.Hex2Oct:
				return new FunctionInfo("HEX2OCT", "1-2-V-V-V");
			case FunctionId.Dec2Bin:
				return new FunctionInfo("DEC2BIN", "1-2-V-V-V");
			case FunctionId.Dec2Hex:
				return new FunctionInfo("DEC2HEX", "1-2-V-V-V");
			case FunctionId.Dec2Oct:
				return new FunctionInfo("DEC2OCT", "1-2-V-V-V");
			case FunctionId.Oct2Bin:
				return new FunctionInfo("OCT2BIN", "1-2-V-V-V");
			case FunctionId.Oct2Hex:
				return new FunctionInfo("OCT2HEX", "1-2-V-V-V");
			case FunctionId.Oct2Dec:
				return new FunctionInfo("OCT2DEC", "1-1-V-V-V");
			case FunctionId.Bin2Dec:
				return new FunctionInfo("BIN2DEC", "1-1-V-V-V");
			case FunctionId.Bin2Oct:
				return new FunctionInfo("BIN2OCT", "1-2-V-V-V");
			case FunctionId.Bin2Hex:
				return new FunctionInfo("BIN2HEX", "1-2-V-V-V");
			case FunctionId.ImSub:
				return new FunctionInfo("IMSUB", "2-2-V-V-V");
			case FunctionId.ImDiv:
				return new FunctionInfo("IMDIV", "2-2-V-V-V");
			case FunctionId.ImPower:
				return new FunctionInfo("IMPOWER", "2-2-V-V-V");
			case FunctionId.ImAbs:
				return new FunctionInfo("IMABS", "1-1-V-V-V");
			case FunctionId.ImSqrt:
				return new FunctionInfo("IMSQRT", "1-1-V-V-V");
			case FunctionId.ImLn:
				return new FunctionInfo("IMLN", "1-1-V-V-V");
			case FunctionId.ImLog2:
				return new FunctionInfo("IMLOG2", "1-1-V-V-V");
			case FunctionId.ImLog10:
				return new FunctionInfo("IMLOG10", "1-1-V-V-V");
			case FunctionId.ImSin:
				return new FunctionInfo("IMSIN", "1-1-V-V-V");
			case FunctionId.ImCos:
				return new FunctionInfo("IMCOS", "1-1-V-V-V");
			case FunctionId.ImExp:
				return new FunctionInfo("IMEXP", "1-1-V-V-V");
			case FunctionId.ImArgument:
				return new FunctionInfo("IMARGUMENT", "1-1-V-V-V");
			case FunctionId.ImConjugate:
				return new FunctionInfo("IMCONJUGATE", "1-1-V-V-V");
			case FunctionId.Imaginary:
				return new FunctionInfo("IMAGINARY", "1-1-V-V-V");
			case FunctionId.ImReal:
				return new FunctionInfo("IMREAL", "1-1-V-V-V");
			case FunctionId.Complex:
				return new FunctionInfo("COMPLEX", "2-3-V-V-V");
			case FunctionId.ImSum:
				return new FunctionInfo("IMSUM", "1-255-V-V-V");
			case FunctionId.ImProduct:
				return new FunctionInfo("IMPRODUCT", "1-255-V-V-V");
			case FunctionId.SeriesSum:
				return new FunctionInfo("SERIESSUM", "4-4-V-VVVR-VVVA");
			case FunctionId.FactDouble:
				return new FunctionInfo("FACTDOUBLE", "1-1-V-V-V");
			case FunctionId.SqrtPi:
				return new FunctionInfo("SQRTPI", "1-1-V-V-V");
			case FunctionId.Quotient:
				return new FunctionInfo("QUOTIENT", "2-2-V-V-V");
			case FunctionId.Delta:
				return new FunctionInfo("DELTA", "1-2-V-V-V");
			case FunctionId.GeStep:
				return new FunctionInfo("GESTEP", "1-2-V-V-V");
			case FunctionId.IsEven:
				return new FunctionInfo("ISEVEN", "1-1-V-V-V");
			case FunctionId.IsOdd:
				return new FunctionInfo("ISODD", "1-1-V-V-V");
			case FunctionId.MRound:
				return new FunctionInfo("MROUND", "2-2-V-V-V");
			case FunctionId.Erf:
				return new FunctionInfo("ERF", "1-2-V-V-V");
			case FunctionId.Erfc:
				return new FunctionInfo("ERFC", "1-1-V-V-V");
			case FunctionId.BesselJ:
				return new FunctionInfo("BESSELJ", "2-2-V-V-V");
			case FunctionId.BesselK:
				return new FunctionInfo("BESSELK", "2-2-V-V-V");
			case FunctionId.BesselY:
				return new FunctionInfo("BESSELY", "2-2-V-V-V");
			case FunctionId.BesselI:
				return new FunctionInfo("BESSELI", "2-2-V-V-V");
			// XIRR and, further down, CONVERT have cases here but no name key. So only GetByIndex
			// can reach them, and their Index is None.
			case FunctionId.Xirr:
				return new FunctionInfo("XIRR", "2-3-V-RRV-AAV");
			case FunctionId.Xnpv:
				return new FunctionInfo("XNPV", "3-3-V-VR-VA");
			case FunctionId.PriceMat:
				return new FunctionInfo("PRICEMAT", "5-6-V-V-V");
			case FunctionId.YieldMat:
				return new FunctionInfo("YIELDMAT", "5-6-V-V-V");
			case FunctionId.IntRate:
				return new FunctionInfo("INTRATE", "4-5-V-V-V");
			case FunctionId.Received:
				return new FunctionInfo("RECEIVED", "4-5-V-V-V");
			case FunctionId.Disc:
				return new FunctionInfo("DISC", "4-5-V-V-V");
			case FunctionId.PriceDisc:
				return new FunctionInfo("PRICEDISC", "4-5-V-V-V");
			case FunctionId.YieldDisc:
				return new FunctionInfo("YIELDDISC", "4-5-V-V-V");
			case FunctionId.TBillEq:
				return new FunctionInfo("TBILLEQ", "3-3-V-V-V");
			case FunctionId.TBillPrice:
				return new FunctionInfo("TBILLPRICE", "3-3-V-V-V");
			case FunctionId.TBillYield:
				return new FunctionInfo("TBILLYIELD", "3-3-V-V-V");
			case FunctionId.Price:
				return new FunctionInfo("PRICE", "6-7-V-V-V");
			case FunctionId.Yield:
				return new FunctionInfo("YIELD", "6-7-V-V-V");
			case FunctionId.DollarDe:
				return new FunctionInfo("DOLLARDE", "2-2-V-V-V");
			case FunctionId.DollarFr:
				return new FunctionInfo("DOLLARFR", "2-2-V-V-V");
			case FunctionId.Nominal:
				return new FunctionInfo("NOMINAL", "2-2-V-V-V");
			case FunctionId.Effect:
				return new FunctionInfo("EFFECT", "2-2-V-V-V");
			case FunctionId.CumPrinc:
				return new FunctionInfo("CUMPRINC", "6-6-V-V-V");
			case FunctionId.CumIpmt:
				return new FunctionInfo("CUMIPMT", "6-6-V-V-V");
			case FunctionId.EDate:
				return new FunctionInfo("EDATE", "2-2-V-V-V");
			case FunctionId.EOMonth:
				return new FunctionInfo("EOMONTH", "2-2-V-V-V");
			case FunctionId.YearFrac:
				return new FunctionInfo("YEARFRAC", "2-3-V-V-V");
			case FunctionId.CoupDayBs:
				return new FunctionInfo("COUPDAYBS", "3-4-V-V-V");
			case FunctionId.CoupDays:
				return new FunctionInfo("COUPDAYS", "3-4-V-V-V");
			case FunctionId.CoupDaysNc:
				return new FunctionInfo("COUPDAYSNC", "3-4-V-V-V");
			case FunctionId.CoupNcd:
				return new FunctionInfo("COUPNCD", "3-4-V-V-V");
			case FunctionId.CoupNum:
				return new FunctionInfo("COUPNUM", "3-4-V-V-V");
			case FunctionId.CoupPcd:
				return new FunctionInfo("COUPPCD", "3-4-V-V-V");
			case FunctionId.Duration:
				return new FunctionInfo("DURATION", "5-6-V-V-V");
			case FunctionId.MDuration:
				return new FunctionInfo("MDURATION", "5-6-V-V-V");
			case FunctionId.OddLPrice:
				return new FunctionInfo("ODDLPRICE", "7-8-V-V-V");
			case FunctionId.OddLYield:
				return new FunctionInfo("ODDLYIELD", "7-8-V-V-V");
			case FunctionId.OddFPrice:
				return new FunctionInfo("ODDFPRICE", "8-9-V-V-V");
			case FunctionId.OddFYield:
				return new FunctionInfo("ODDFYIELD", "8-9-V-V-V");
			case FunctionId.RandBetween:
				return new FunctionInfo("RANDBETWEEN", "2-2-V-V-V");
			case FunctionId.WeekNum:
				return new FunctionInfo("WEEKNUM", "1-2-V-V-V");
			case FunctionId.AmorDegrc:
				return new FunctionInfo("AMORDEGRC", "6-7-V-V-V");
			case FunctionId.AmorLinc:
				return new FunctionInfo("AMORLINC", "6-7-V-V-V");
			case FunctionId.Convert:
				return new FunctionInfo("CONVERT", "3-3-V-V-V");
			case FunctionId.AccrInt:
				return new FunctionInfo("ACCRINT", "5-8-V-V-V");
			case FunctionId.AccrIntM:
				return new FunctionInfo("ACCRINTM", "4-5-V-V-V");
			case FunctionId.WorkDay:
				return new FunctionInfo("WORKDAY", "2-3-V-V-V");
			case FunctionId.NetworkDays:
				return new FunctionInfo("NETWORKDAYS", "2-3-V-R-A");
			case FunctionId.Gcd:
				// GCD, LCM and MULTINOMIAL share "1-255-V-V-V", the same as IMSUM and IMPRODUCT
				// above.
				return new FunctionInfo("GCD", "1-255-V-V-V");
			case FunctionId.Multinomial:
				return new FunctionInfo("MULTINOMIAL", "1-255-V-V-V");
			case FunctionId.Lcm:
				return new FunctionInfo("LCM", "1-255-V-V-V");
			case FunctionId.FvSchedule:
				return new FunctionInfo("FVSCHEDULE", "2-2-V-V-V");
			case FunctionId.IfError:
				return new FunctionInfo("IFERROR", "2-2-V-V-V");
			// COUNTIFS, SUMIFS and AVERAGEIFS are the only patterns with a sixth field. The
			// trailing 2 is passed to the factory along with the rest of the string.
			case FunctionId.CountIfs:
				return new FunctionInfo("COUNTIFS", "2-255-V-RV-AV-2");
			case FunctionId.SumIfs:
				return new FunctionInfo("SUMIFS", "3-255-V-RRV-AAV-2");
			case FunctionId.AverageIf:
				return new FunctionInfo("AVERAGEIF", "2-3-V-RVR-AVA");
			case FunctionId.AverageIfs:
				return new FunctionInfo("AVERAGEIFS", "3-255-V-RRV-AAV-2");
			// Returning null here leaves the GetByIndex slot empty and makes GetByIndex return
			// null. For a name that is a functionIds key but has no case, FindByName also returns
			// null.
			default:
				return null;
			}
		}
	}
}
