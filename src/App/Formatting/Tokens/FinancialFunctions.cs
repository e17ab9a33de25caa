/*
 * Implements spreadsheet-style financial functions: day counts under bases 0 to 4, coupon schedule
 * dates, bond price, yield, duration and accrued interest, depreciation schedules, annuity
 * payments, and cash-flow rates. The internal entry points check their arguments and return an
 * ErrorType value instead of throwing; otherwise they return a double boxed as object. Coupon
 * functions find schedule dates by stepping back from maturity in 12/frequency-month steps.
 * DayCount supplies the day numerator for a basis and YearBasisDays supplies the year denominator.
 * The class has no fields, so no state is shared between calls, and several entry points cast
 * results of other checked entry points to double or DateTime only after their own checks have
 * ruled out the error cases.
 */
using System;
using Aspose.Cells;
using App.Calculation;

namespace App.Formatting.Tokens {
    /// <summary>
    /// Every member is static and the class holds no fields, so results depend only on the
    /// arguments passed in.
    /// </summary>
    internal class FinancialFunctions {
        // 四舍五入取整函数
        private static double RoundHalfAwayFromZero(double value) {
            // Halves move away from zero: 2.5 gives Floor(3.0) = 3 and -2.5 gives Ceiling(-3.0) =
            // -3. Zero takes the second branch and gives Ceiling(-0.5), which is zero.
            if (value > 0) return System.Math.Floor(value + 0.5);
            return System.Math.Ceiling(value - 0.5);
        }

        // 计算两个日期之间的天数差
        private static double ActualDays(DateTime start, DateTime end) => end.Subtract(start).Days;

        // 按每年360天、每月30天计算日期差
        private static double Days360Raw(DateTime start, DateTime end) {
            // This is the raw 30/360 formula with no day-31 or end-of-February adjustment, so
            // callers normalise the day numbers first. Example: 2024-01-15 to 2024-03-10 gives
            // 0*360 + 2*30 + (10 - 15) = 55.
            double years = end.Year - start.Year;
            double months = end.Month - start.Month;
            double days = end.Day - start.Day;
            return years * 360 + months * 30 + days;
        }

        // 实际天数/365计算(2月末按28日处理)
        private static double ActualDays365(DateTime start, DateTime end) {
            DateTime from = start;
            DateTime to = end;
            // February 29 becomes February 28 on either end. This keeps the date built below from
            // asking for February 29 in a non-leap year, which the DateTime constructor rejects.
            if (start.Day > 28 && start.Month == 2) from = new DateTime(from.Year, from.Month, 28);
            if (end.Day > 28 && end.Month == 2) to = new DateTime(to.Year, to.Month, 28);
            // The start's month and day are moved into the end's year, so the result is whole
            // years times 365 plus the actual-day offset from there. Example: 2020-03-10 to
            // 2023-01-05 gives 3*365 + ActualDays(2023-03-10, 2023-01-05) = 1095 - 64 = 1031.
            DateTime shifted = new DateTime(to.Year, from.Month, from.Day);
            return (to.Year - from.Year) * 365 + ActualDays(shifted, to);
        }

        // 美国30/360法的计算
        private static double Days360Us(DateTime start, DateTime end, byte method) {
            // Method 1 treats an end on the last day of February or on day 31 as day 30 without
            // conditions. Method 0 does so only when the start is also the last day of February,
            // or when the start day is 30 or later.
            int endDay = end.Day;
            int startDay = start.Day;
            if (IsLastDayOfFebruary(end)) if (IsLastDayOfFebruary(start) || method == 1) endDay = 30;
            // This test reads the unadjusted start.Day, so a start on the last day of February (28
            // or 29) does not pull a day-31 end down to 30 under method 0.
            if (endDay == 31) if (start.Day >= 30 || method == 1) endDay = 30;
            if (start.Day == 31) startDay = 30;
            if (IsLastDayOfFebruary(start)) startDay = 30;
            // Example, method 0: 2023-02-28 to 2023-03-31 leaves endDay at 31 because the start
            // day is below 30, and moves startDay to 30, so the result is 30 + (31 - 30) = 31.
            return (end.Year - start.Year) * 360d + (end.Month - start.Month) * 30d + (endDay - startDay);
        }

        // 欧洲30/360法的计算
        private static double Days360European(DateTime start, DateTime end) {
            // The European rule moves only day 31 to 30 on each end and has no February rule.
            // Example: 2023-01-31 to 2023-02-28 gives 30 + (28 - 30) = 28.
            int endDay = end.Day;
            int startDay = start.Day;
            if (startDay == 31) startDay = 30;
            if (endDay == 31) endDay = 30;
            return Days360Raw(new DateTime(start.Year, start.Month, startDay), new DateTime(end.Year, end.Month, endDay));
        }

        // 判断是否为2月末
        private static bool IsLastDayOfFebruary(DateTime date) {
            if (date.Month == 2 && IsLastDayOfMonth(date)) return true;
            return false;
        }

        // 判断是否为月末
        private static bool IsLastDayOfMonth(DateTime date) {
            int month = date.Month;
            // Adding one day shows the month end: the month changes only when the date was the
            // last day of its month. December 31 rolls into January, so it is caught as well.
            date = date.AddDays(1);
            return date.Month != month;
        }

        // 根据基础类型获取全年天数
        private static double DaysInYear(DateTime date, int basis) {
            // Under basis 1 the year length comes from the date's own calendar year. Every other
            // basis goes through YearBasisDays with the same date on both ends, which gives 360,
            // or 365 for basis 3.
            if (basis == 1) {
                // 判断是否为闰年
                if (IsLeapYear(date.Year)) return 366;
                return 365;
            }
            return YearBasisDays(date, date, basis);
        }

        // 判断是否为闰年
        private static bool IsLeapYear(double year) {
            // Gregorian rule: 2024 gives true, 1900 fails the divisible-by-100 test and is not
            // divisible by 400 so gives false, and 2000 passes through the 400 test to true.
            if (year % 4 != 0 || year % 100 == 0) if (year % 400 != 0) return false;
            return true;
        }

        // 根据基础类型获取每年天数
        private static double YearBasisDays(DateTime start, DateTime end, int basis) {
            switch (basis) {
                // Any unlisted basis falls back to 360. The public entry points reject bases
                // outside 0 to 4 before they get here.
                default:
                    return 360;
                case 0:
                    // 30/360美国法
                    return 360;
                case 1:
                    // 实际天数
                    if (!IsWithinOneYear(start, end)) {
                        // For a range longer than a year under basis 1, the result is the mean
                        // length of every calendar year touched. Example: 2019-06-01 to 2021-03-01
                        // spans 3 years with 365 + 366 + 365 = 1096 days, so the result is about
                        // 365.33.
                        double years = end.Year - start.Year + 1;
                        double days = ActualDays(new DateTime(start.Year, 1, 1), new DateTime(end.Year + 1, 1, 1));
                        return days / years;
                    }
                    // Within one year, the result is 366 when the range is judged to include a
                    // leap day, and 365 otherwise.
                    if (SpansLeapDay(start, end)) return 366;
                    return 365;
                case 2:
                    // 实际天数/360
                    return 360;
                case 3:
                    // 实际天数/365
                    return 365;
                case 4:
                    // 30/360欧洲法
                    return 360;
            }
        }

        // 不同基础类型的日期差计算
        private static double DayCount(DateTime start, DateTime end, byte mode, int basis) {
            // Mode 1 makes bases 2 and 3 count actual days; otherwise basis 2 uses US 30/360 and
            // basis 3 uses the actual/365 rule. Every call in this class passes mode 1. A basis
            // outside 0 to 4 matches no case and returns 0.
            double days = 0;
            switch (basis) {
                case 0: days = Days360Us(start, end, 0); break;
                case 1: days = ActualDays(start, end); break;
                case 2: if (mode == 1) days = ActualDays(start, end); else days = Days360Us(start, end, 0); break;
                case 3: if (mode == 1) days = ActualDays(start, end); else days = ActualDays365(start, end); break;
                case 4: days = Days360European(start, end); break;
            }
            return days;
        }

        // 判断两个日期是否在一年之内
        private static bool IsWithinOneYear(DateTime start, DateTime end) {
            // The same calendar year always counts as within one year. The next calendar year
            // counts only if the end's month and day are not after the start's: 2023-03-15 to
            // 2024-03-15 is within one year, while 2023-03-15 to 2024-03-16 is not.
            if (start.Year != end.Year)
                if (end.Year != start.Year + 1 || start.Month <= end.Month && (start.Month != end.Month || start.Day < end.Day)) return false;
            return true;
        }

        // 判断日期区间是否包含闰日
        private static bool SpansLeapDay(DateTime start, DateTime end) {
            // The first test makes any range inside one leap year count, even a range that ends
            // before February. An end date of February 29 also counts, and other cases are left to
            // SpansLeapFebruary.
            if (start.Year == end.Year && IsLeapYear(start.Year)
                || end.Month == 2 && end.Day == 29
                || SpansLeapFebruary(start, end)) return true;
            return false;
        }

        // 判断闰年2月是否在日期范围内
        private static bool SpansLeapFebruary(DateTime start, DateTime end) {
            // Inside one leap year, the range must start in January or February and end after
            // February.
            if (start.Year == end.Year && IsLeapYear(start.Year)) {
                if (start.Month <= 2 && end.Month > 2) return true;
                return false;
            }

            if (start.Year == end.Year) return false;

            // Across two adjacent years, the leap year decides: a leap start year needs a start in
            // January or February, and a leap end year needs an end after February. Ranges further
            // apart give false, but YearBasisDays only reaches here for ranges within one year.
            if (end.Year == start.Year + 1) {
                if (IsLeapYear(start.Year)) {
                    if (start.Month <= 2) return true;
                    return false;
                }
                if (IsLeapYear(end.Year)) {
                    if (end.Month > 2) return true;
                    return false;
                }
                return false;
            }
            return false;
        }

        // 从到期日向前推算结算日后的下一个付息日
        private static DateTime FindNextCouponDate(DateTime settlement, DateTime maturity, int months, int basis, double unused, bool endOfMonth) {
            DateTime next;
            bool outOfRange = false;
            // Callers pass a negative step, so the date is out of range only when maturity is
            // before settlement. In that case settlement itself is returned as the result.
            if (months > 0) outOfRange = settlement < maturity; else outOfRange = maturity < settlement;

            if (outOfRange) return settlement;

            DateTime current = maturity;
            next = maturity;
            // The walk runs back from maturity, and next keeps the last date still after
            // settlement, which is the earliest schedule date after settlement. Example: maturity
            // 2025-06-15, settlement 2024-08-01, step -6 visits 2025-06-15 and 2024-12-15, then
            // reaches 2024-06-15 and stops, giving 2024-12-15.
            while (current > settlement) {
                next = current;
                current = AddMonthsKeepMonthEnd(current, months, basis, endOfMonth);

                // With a negative step the date only falls. The break ends the loop if a step ever
                // fails to move the date back before maturity, which would otherwise repeat
                // forever.
                if (current >= maturity) break;
            }
            return next;
        }

        // 从到期日向前推算结算日前的上一个付息日
        private static DateTime FindPreviousCouponDate(DateTime settlement, DateTime maturity, int frequency, int basis) {
            DateTime current;
            // The month-end rule follows maturity here, while NextCouponDate takes it from
            // settlement.
            bool endOfMonth = IsLastDayOfMonth(maturity);
            // Integer division gives the step in months: frequency 1 gives -12, frequency 2 gives
            // -6, and frequency 4 gives -3.
            int months = -12 / frequency;
            bool outOfRange = false;
            if (months > 0) outOfRange = settlement < maturity; else outOfRange = maturity < settlement;

            if (outOfRange) return settlement;

            current = maturity;
            // The loop stops at the first schedule date on or before settlement. When settlement
            // falls exactly on a schedule date, that date, which equals settlement, is returned.
            // Example: maturity 2025-06-15 with settlement 2024-08-01 gives 2024-06-15.
            while (current > settlement) {
                current = AddMonthsIfMonthEnd(current, months, basis, endOfMonth);

                // A step that fails to move before maturity ends the walk and returns settlement.
                if (current >= maturity) {
                    current = settlement;
                    break;
                }
            }
            return current;
        }

        // 计算付息期的实际天数
        private static double ActualCouponPeriodDays(DateTime settlement, DateTime maturity, int frequency) {
            // Basis 1 is passed to both searches, so month-end dates roll to month ends while the
            // period edges are found. The result is the actual length of the coupon period around
            // settlement: 2024-06-15 to 2024-12-15 gives 183.
            DateTime previous = FindPreviousCouponDate(settlement, maturity, frequency, 1);
            DateTime next = NextCouponDate(settlement, maturity, frequency, 1);
            return ActualDays(previous, next);
        }

        // 计算结算日后的下一个付息日
        private static DateTime NextCouponDate(DateTime settlement, DateTime maturity, int frequency, int basis) {
            bool endOfMonth = false;
            // Month end here is judged from settlement; AddMonthsKeepMonthEnd, called further on,
            // decides month end from each date it is given.
            int lastDay = DaysInMonth(settlement.Year, settlement.Month);

            if (lastDay == settlement.Day) endOfMonth = true;

            int months = -12 / frequency;
            return FindNextCouponDate(settlement, maturity, months, basis, 0, endOfMonth);
        }

        // 当前日期月的最大天数
        private static int DaysInMonth(int year, int month) {
            // The day before the first of the next month gives the month length, for example 29
            // for February 2024. December returns 31 directly because month + 1 would be 13, which
            // the DateTime constructor rejects.
            if (month != 12) return new DateTime(year, month + 1, 1).AddDays(-1).Day;
            return 31;
        }

        // 按月偏移日期,实际天数基准下保持月末
        private static DateTime AddMonthsKeepMonthEnd(DateTime date, int months, int basis, bool endOfMonth) {
            // DateTime.AddMonths clamps to the target month's length: 2024-08-31 minus 6 months
            // gives 2024-02-29.
            DateTime shifted = date.AddMonths(months);

            // Only under basis 1, a month-end date whose shifted result is not a month end is
            // pushed to the month's last day. Example: 2024-02-29 plus 6 months gives 2024-08-29,
            // which becomes 2024-08-31.
            if (IsLastDayOfMonth(date) && basis == 1 && !IsLastDayOfMonth(shifted)) {
                int lastDay = DaysInMonth(shifted.Year, shifted.Month);
                return new DateTime(shifted.Year, shifted.Month, lastDay);
            }
            return shifted;
        }

        // 按月偏移日期,指定月末时在实际天数基准下保持月末
        private static DateTime AddMonthsIfMonthEnd(DateTime date, int months, int basis, bool endOfMonth) {
            DateTime shifted = date.AddMonths(months);

            // This matches AddMonthsKeepMonthEnd but also requires the caller's endOfMonth flag,
            // which FindPreviousCouponDate sets from maturity.
            if (endOfMonth && IsLastDayOfMonth(date) && basis == 1 && !IsLastDayOfMonth(shifted)) {
                int lastDay = DaysInMonth(shifted.Year, shifted.Month);
                return new DateTime(shifted.Year, shifted.Month, lastDay);
            }
            return shifted;
        }

        // 定期付息证券的应计利息
        internal static object OddFirstCouponInterest(DateTime issue, DateTime firstInterest, DateTime settlement, double rate, double par, int frequency, int basis) {
            // Works out accrued interest from issue to settlement, using the coupon period ending
            // at firstInterest as the reference period.
            if (rate <= 0) return ErrorType.Number;

            // Written as a negated greater-than test so that a NaN par is rejected along with zero
            // and negative values.
            if (!(par > 0)) return ErrorType.Number;

            switch (frequency) {
                case 1:
                case 2:
                case 4:
                    if (basis >= 0 && basis <= 4) {
                        // The issue date must be strictly before settlement; an equal date is
                        // rejected.
                        if (issue >= settlement) return ErrorType.Number;
                        int months = 12 / frequency;
                        int backMonths = -months;
                        DateTime periodStart;

                        // Here the day before firstInterest takes the settlement role and
                        // settlement takes the maturity role, so the period starts before the
                        // first interest date even when settlement falls on a coupon date.
                        if (settlement > firstInterest)
                            periodStart = FindPreviousCouponDate(firstInterest.AddDays(-1), settlement, frequency, basis);
                        else {
                            // When settlement is on or before the first interest date, the
                            // reference period starts exactly one coupon period before
                            // firstInterest.
                            periodStart = AddMonthsKeepMonthEnd(firstInterest, backMonths, basis, false);
                        }
                        // Accrual starts at the later of the issue date and the period start, so
                        // days before issue are never counted.
                        DateTime accrualStart = issue > periodStart ? issue : periodStart;
                        double days = DayCount(accrualStart, settlement, 1, basis);
                        // CouponPeriodDays returns an error when periodStart is not before
                        // firstInterest, and that error is passed straight back to the caller.
                        object periodDaysResult = CouponPeriodDays(periodStart, firstInterest, frequency, basis);

                        if (periodDaysResult is ErrorType) return periodDaysResult;

                        double periodDays = (double)periodDaysResult;
                        // This is the fraction of the reference period that has accrued. For
                        // example, 91 days out of a 182-day period gives 0.5.
                        double fraction = days / periodDays;
                        // 处理发行日早于计息期开始日的部分
                        if (periodStart > issue) {
                            if (basis == 0) {
                                // Inside this branch periodStart is after issue, so the condition
                                // is false and method is always 1. Because accrualStart equals
                                // periodStart here, the count runs from issue to periodStart,
                                // minus one.
                                byte method = issue > periodStart ? (byte)0 : (byte)1;
                                days = Days360Us(issue, accrualStart, method) - 1;
                            } else
                                days = DayCount(issue, accrualStart, 1, basis);

                            // Bases 0 and 2 reuse the reference period length, basis 3 uses
                            // 365/frequency (182.5 for frequency 2), and bases 1 and 4 use the
                            // reference length minus 2.
                            if (basis == 0)
                                periodDays = (double)CouponPeriodDays(periodStart, firstInterest, frequency, basis);
                            else if (basis == 2)
                                periodDays = (double)CouponPeriodDays(periodStart, firstInterest, frequency, basis);
                            else if (basis == 3)
                                periodDays = 365 / (double)frequency;
                            else
                                periodDays = (double)CouponPeriodDays(periodStart, firstInterest, frequency, basis) - 2;

                            fraction += days / periodDays;
                        }
                        // Example: par 1000, rate 0.06, frequency 2 and fraction 0.5 give 1000 *
                        // 0.06 / 2 * 0.5 = 15.
                        double ret = par * rate / frequency * fraction;
                        return ret;
                    }
                    return ErrorType.Number;
            }
            return ErrorType.Number;
        }

        // 到期一次性付息证券的应计利息
        internal static object DiscountAmount(DateTime issue, DateTime settlement, double rate, double par, int basis) {
            // Simple interest from issue to settlement with no coupon schedule. Example: par 1000,
            // rate 0.05, 90 days under basis 2 (year of 360) gives 1000 * 0.05 * 90 / 360 = 12.5.
            if (rate <= 0) return ErrorType.Number;

            if (par <= 0) return ErrorType.Number;

            if (issue >= settlement) return ErrorType.Number;

            if (basis < 0 || basis > 4) return ErrorType.Number;

            double days = DayCount(issue, settlement, 1, basis);
            double yearDays = YearBasisDays(issue, settlement, basis);
            double ret = par * rate * days / yearDays;
            return ret;
        }

        // 实际天数基准下闰年2月末按28日处理
        private static DateTime ClampLeapFebruary(DateTime date, int basis) {
            // Under the actual-day bases 1 and 3, February 28 or 29 of a leap year becomes
            // February 28. Both depreciation functions apply this to the purchase date and to the
            // first period date.
            if (basis == 1 || basis == 3)
                if (IsLeapYear(date.Year) && date.Month == 2 && date.Day >= 28) return new DateTime(date.Year, date.Month, 28);
            return date;
        }

        // 按资产使用年限取折旧系数
        private static double AmortizationCoefficient(double life) {
            // Takes the rounded-up life from DegressiveAmortization. Lives of 3 to 4 give 1.5,
            // lives of 5 to 6 give 2, lives above 6 give 2.5, and anything shorter gives 1.
            if (life >= 3 && life <= 4) return 1.5;
            if (life >= 5 && life <= 6) return 2;
            if (life > 6) return 2.5;
            return 1;
        }

        // 按递减折旧系数计算每个结算期间的折旧值
        internal static object DegressiveAmortization(double cost, DateTime datePurchased, DateTime firstPeriod, double salvage, double period, double rate, int basis) {
            // The rules are: salvage must be below cost, the purchase date must come strictly
            // before the first period end, and basis 2 is refused.
            if (cost < 0 || salvage < 0 || salvage >= cost || period < 0 || datePurchased >= firstPeriod || rate < 0 || basis == 2)
                return ErrorType.Number;

            double life = 1 / rate;

            // A rate of 0.22 gives a life of about 4.55 and is refused because of the 4-to-5 gap.
            // Lives below 3 are refused too. A rate of 0 gives an infinite life, which passes this
            // check.
            if (life > 0 && life < 3 || life > 4 && life < 5) return ErrorType.Number;

            // Example: rate 0.2 gives 5 periods, coefficient 2 and a degressive rate of 0.4.
            double periods = System.Math.Ceiling(1 / rate);

            // Salvage is already known to be below cost, so the first test always holds. A period
            // past the rounded-up life returns 0.
            if (cost != salvage && period <= periods) {
                // 折旧系数
                double coefficient = AmortizationCoefficient(periods);

                // 计算折旧率
                double degressiveRate = rate * coefficient;

                // The year length comes from the purchase year before any February clamping. Under
                // basis 1 this gives 365 or 366.
                double yearDays = DaysInYear(datePurchased, basis);
                DateTime purchased = ClampLeapFebruary(datePurchased, basis);
                DateTime first = ClampLeapFebruary(firstPeriod, basis);

                // 计算购入日与第一个期间结束日的天数
                double firstDays = DayCount(purchased, first, 1, basis);
                // The first period is prorated by days. Example: cost 1000, rate 0.4 and 146 days
                // in a 365-day year give 146 / 365 * 0.4 * 1000 = 160.
                double firstAmount = firstDays / yearDays * degressiveRate * cost;
                double amount = 0;
                // A first period with zero days takes a full year's depreciation. A prorated first
                // period adds one more period to the schedule on the lines that follow.
                if (firstAmount == 0)
                    amount = cost * degressiveRate;
                else
                    amount = firstAmount;
                double totalPeriods = 0;

                if (firstAmount == 0)
                    totalPeriods = periods;
                else totalPeriods = periods + 1;

                // 计算成本与残值之差
                double depreciable = cost - salvage;
                double firstDepreciation = 0;
                // The first charge never exceeds cost minus salvage, and it is rounded half away
                // from zero before it is returned or carried into the remaining balance.
                if (amount > depreciable)
                    firstDepreciation = depreciable;
                else firstDepreciation = amount;
                double rounded = RoundHalfAwayFromZero(firstDepreciation);

                double result = 0;
                if (period == 0)
                    result = rounded;
                else result = DegressiveRemaining(1, 0, degressiveRate, cost - rounded, totalPeriods, period, salvage);
                return result;
            }
            return 0;
        }

        // 比较两个值是否近似相等
        private static bool NearlyEqual(double first, double second) {
            // The tolerance is absolute, so 1.99995 counts as equal to 2 and 1.9998 does not.
            double tolerance = 0.0001;

            if (System.Math.Abs(first - second) < tolerance) {
                return true;
            }
            return false;
        }

        // 递归计算递减折旧值
        private static double DegressiveRemaining(double current, double depreciation, double rate, double remaining, double totalPeriods, double targetPeriod, double salvage) {
            // Each call moves current up by one and works out one more period, stopping once
            // current passes the target. The recursion depth therefore grows with targetPeriod,
            // and only the last period's charge is returned, after rounding.
            if (current > targetPeriod) return RoundHalfAwayFromZero(depreciation);
            current++;
            double left = totalPeriods - current;
            // When exactly two periods remain, half of the balance is taken. The rate then becomes
            // 1, so the next step takes the whole remaining balance.
            double amount = NearlyEqual(left, 2) ? remaining * 0.5 : remaining * rate;
            rate = NearlyEqual(left, 2) ? 1 : rate;

            // Inside this branch remaining minus salvage is always negative, so the charge becomes
            // 0. Otherwise the computed amount is charged. Example: balance 840, rate 0.4 and four
            // periods left give 336.
            if (remaining < salvage) {
                if (remaining - salvage < 0) depreciation = 0;
                else depreciation = remaining - salvage;
            } else depreciation = amount;
            remaining -= depreciation;
            return DegressiveRemaining(current, depreciation, rate, remaining, totalPeriods, targetPeriod, salvage);
        }

        // 按线性折旧计算每个结算期间的折旧值
        internal static object LinearAmortization(double cost, DateTime datePurchased, DateTime firstPeriod, double salvage, double period, double rate, int basis) {
            // Uses the same argument rules as the degressive version but has no life-range check.
            // A rate of 0 makes the period count infinite.
            if (cost < 0 || salvage < 0 || salvage >= cost || period < 0 || datePurchased >= firstPeriod || rate < 0 || basis == 2)
                return ErrorType.Number;

            double periods = System.Math.Ceiling(1 / rate);

            double yearDays = DaysInYear(datePurchased, basis);
            DateTime purchased = ClampLeapFebruary(datePurchased, basis);
            DateTime first = ClampLeapFebruary(firstPeriod, basis);

            // 计算购入日与第一个期间结束日的天数
            double firstDays = DayCount(purchased, first, 1, basis);
            // Example: cost 1000, rate 0.3 and a first period of 146 of 365 days give 0.4 * 0.3 *
            // 1000 = 120.
            double firstAmount = firstDays / yearDays * rate * cost;
            double amount = 0;

            if (firstAmount == 0)
                amount = cost * rate;
            else
                amount = firstAmount;

            double totalPeriods = 0;

            if (firstAmount == 0)
                totalPeriods = periods;
            else
                totalPeriods = periods + 1;

            // 计算成本与残值之差
            double depreciable = cost - salvage;
            double firstDepreciation = 0;

            if (amount > depreciable)
                firstDepreciation = depreciable;
            else
                firstDepreciation = amount;

            double result = 0;

            // The period is compared with the total that includes the extra prorated period;
            // periods beyond it return 0.
            if (cost != salvage && period <= totalPeriods) {
                if (period == 0)
                    result = firstDepreciation;
                else {
                    double annual = rate * cost;
                    // The first charge is taken off the depreciable base. Example: cost 1000,
                    // salvage 100 and a first charge of 120 leave 780 to spread at 300 a year.
                    double remaining = cost - salvage - firstDepreciation;
                    result = LinearRemaining(1, annual, remaining, period);
                }
            }
            else
                result = 0;
            return result;
        }

        // 递归计算线性折旧值
        private static double LinearRemaining(double current, double amount, double remaining, double target) {
            // Each step charges the smaller of the annual amount and what is left. Continuing the
            // example: period 1 gives 300 with 480 left, period 2 gives 300 with 180 left, period
            // 3 gives 180, and period 4 gives 0.
            if (current > target)
                return amount;
            amount = amount > remaining ? remaining : amount;
            double left = remaining - amount;
            remaining = left < 0 ? 0 : left;
            return LinearRemaining(current + 1, amount, remaining, target);
        }

        // 定期付息证券的久期
        internal static object PriceOddPeriod(DateTime settlement, DateTime maturity, double coupon, double yld, int frequency, int basis) {
            // After the checks, returns the unmodified (Macaulay) duration in years from
            // ComputeDuration.
            if (frequency != 1 && frequency != 2 && frequency != 4)
                return ErrorType.Number;
            if (coupon < 0 || yld < 0 || settlement >= maturity || basis < 0 || basis > 4)
                return ErrorType.Number;
            return ComputeDuration(settlement, maturity, coupon, yld, frequency, basis, false);
        }

        // 定期付息证券的修正久期
        internal static object YieldOddPeriod(DateTime settlement, DateTime maturity, double coupon, double yld, int frequency, int basis) {
            // Same checks as PriceOddPeriod, but ComputeDuration also divides the result by 1 +
            // yld/frequency.
            if (frequency != 1 && frequency != 2 && frequency != 4)
                return ErrorType.Number;
            if (coupon < 0 || yld < 0 || settlement >= maturity || basis < 0 || basis > 4)
                return ErrorType.Number;
            return ComputeDuration(settlement, maturity, coupon, yld, frequency, basis, true);
        }

        // 付息期开始到结算日的天数
        internal static object CouponDaysBeforeSettlement(DateTime settlement, DateTime maturity, int frequency, int basis) {
            if (frequency != 1 && frequency != 2 && frequency != 4)
                return ErrorType.Number;
            if (settlement >= maturity || basis < 0 || basis > 4)
                return ErrorType.Number;

            double days = 0;

            // Days from the previous coupon date to settlement. Example: previous 2024-06-15 and
            // settlement 2024-08-01 give 47 actual days under bases 1 to 3, and 30 + (1 - 15) = 16
            // + 30 = 46 under the US 30/360 method 0 of basis 0.
            switch (basis) {
                case 0:
                    days = Days360Us(FindPreviousCouponDate(settlement, maturity, frequency, basis), settlement, 0);
                    break;
                case 1:
                    days = ActualDays(FindPreviousCouponDate(settlement, maturity, frequency, basis), settlement);
                    break;
                case 2:
                    days = ActualDays(FindPreviousCouponDate(settlement, maturity, frequency, basis), settlement);
                    break;
                case 3:
                    days = ActualDays(FindPreviousCouponDate(settlement, maturity, frequency, basis), settlement);
                    break;
                case 4:
                    days = Days360European(FindPreviousCouponDate(settlement, maturity, frequency, basis), settlement);
                    break;
            }
            return days;
        }

        // 结算日所在付息期的天数
        internal static object CouponPeriodDays(DateTime settlement, DateTime maturity, int frequency, int basis) {
            if (frequency != 1 && frequency != 2 && frequency != 4)
                return ErrorType.Number;
            if (settlement >= maturity || basis < 0 || basis > 4)
                return ErrorType.Number;

            double days = 0;

            // Only basis 1 measures the real period. The other bases use a fixed share of the
            // year, for example 365 / 4 = 91.25 under basis 3 with quarterly coupons.
            switch (basis) {
                case 0:
                    days = 360d / frequency;
                    break;
                case 1:
                    days = ActualCouponPeriodDays(settlement, maturity, frequency);
                    break;
                case 2:
                    days = 360d / frequency;
                    break;
                case 3:
                    days = 365d / frequency;
                    break;
                case 4:
                    days = 360d / frequency;
                    break;
            }
            return days;
        }

        // 结算日到下一付息日的天数
        internal static object CouponDaysToNext(DateTime settlement, DateTime maturity, int frequency, int basis) {
            if (frequency != 1 && frequency != 2 && frequency != 4)
                return ErrorType.Number;
            if (settlement >= maturity || basis < 0 || basis > 4)
                return ErrorType.Number;

            double days = 0;

            switch (basis) {
                case 0:
                    // Under basis 0 the result is the full period less the elapsed days, not a
                    // direct count from settlement. Example: previous 2024-06-15 and next
                    // 2024-12-15 give 180 - 46 = 134.
                    DateTime previousCoupon = FindPreviousCouponDate(settlement, maturity, frequency, basis);
                    DateTime nextCoupon = NextCouponDate(settlement, maturity, frequency, basis);
                    double periodDays = Days360Us(previousCoupon, nextCoupon, 1);
                    double elapsedDays = Days360Us(previousCoupon, settlement, 0);
                    days = periodDays - elapsedDays;
                    break;
                case 1:
                    days = ActualDays(settlement, NextCouponDate(settlement, maturity, frequency, basis));
                    break;
                case 2:
                    days = ActualDays(settlement, NextCouponDate(settlement, maturity, frequency, basis));
                    break;
                case 3:
                    days = ActualDays(settlement, NextCouponDate(settlement, maturity, frequency, basis));
                    break;
                case 4:
                    days = Days360European(settlement, NextCouponDate(settlement, maturity, frequency, basis));
                    break;
            }
            return days;
        }

        // 按基础类型计算的非负天数
        private static double PositiveDayCount(DateTime start, DateTime end, int basis) {
            // A start after the end would give a negative count, so the result is floored at 0.
            double days = DayCount(start, end, 1, basis);
            if (days > 0) return days;
            return 0;
        }

        // 按美国30/360法计算的非负天数
        private static double PositiveDays360(DateTime start, DateTime end) {
            double days = Days360Us(start, end, 1);
            if (days > 0) return days;
            return 0;
        }

        // 根据基础类型选择期间天数的计算方法
        private static double PeriodDayCount(DateTime start, DateTime end, int basis) {
            // Basis 0 uses US 30/360 with method 1; the other bases use their mode-1 count.
            if (basis == 0) return PositiveDays360(start, end);
            return PositiveDayCount(start, end, basis);
        }

        // 计算两个日期之间的完整付息期数
        private static double CountCouponPeriods(DateTime start, DateTime end, int months, int basis, bool unused) {
            // Start is the later date and end the earlier one. The callers pass a positive step,
            // so a start before end returns 0 periods.
            bool endOfMonth = start.Day == DaysInMonth(start.Year, start.Month);
            bool adjusted;
            // When a non-February start falls on day 29 or 30 of a longer month, the flag follows
            // whether end is a month end; otherwise it follows whether start is a month end.
            if (!endOfMonth && start.Month != 2 && start.Day > 28 && start.Day < DaysInMonth(start.Year, start.Month))
                adjusted = end.Day == DaysInMonth(end.Year, end.Month);
            else adjusted = endOfMonth;
            bool outOfRange = false;
            if (months > 0) outOfRange = start < end; else outOfRange = end < start;
            double count = 0;
            if (outOfRange) return count;
            // The loop steps forward from end until the date reaches start and counts the steps,
            // and the count then drops by one. Example: end 2024-08-01, start 2025-06-15, step 6
            // reaches 2025-02-01 and 2025-08-01, which is 2 steps, so the result is 1 whole
            // period.
            for (DateTime current = end; current < start; count++)
                current = AddMonthsKeepMonthEnd(current, months, basis, adjusted);
            return count - 1;
        }

        // 末期付息日不固定的有价证券的价格
        internal static object DiscountedBondPriceChecked(DateTime settlement, DateTime maturity, DateTime lastInterest, double rate, double yld, int redemption, int frequency, int basis) {
            if (frequency != 1 && frequency != 2 && frequency != 4)
                return ErrorType.Number;
            // Requires lastInterest < settlement < maturity. That also satisfies the range rules
            // of CouponCountInPeriod, whose result is later cast to double.
            if (rate < 0 || yld < 0 || redemption < 0 || maturity <= settlement || settlement <= lastInterest || basis < 0 || basis > 4)
                return ErrorType.Number;
            return ComputeOddLastPeriod(settlement, maturity, lastInterest, rate, yld, redemption, frequency, basis, true);
        }

        // 末期付息日不固定的有价证券的收益率
        internal static object DiscountedBondYieldChecked(DateTime settlement, DateTime maturity, DateTime lastInterest, double rate, double price, int redemption, int frequency, int basis) {
            if (frequency != 1 && frequency != 2 && frequency != 4)
                return ErrorType.Number;
            // The price must not be negative; the other checks match the price variant.
            if (price < 0 || rate < 0 || redemption < 0 || maturity <= settlement || settlement <= lastInterest || basis < 0 || basis > 4)
                return ErrorType.Number;
            return ComputeOddLastPeriod(settlement, maturity, lastInterest, rate, price, redemption, frequency, basis, false);
        }

        // 计算末期不固定证券的价格或收益率
        private static object ComputeOddLastPeriod(DateTime settlement, DateTime maturity, DateTime lastInterest, double rate, double value, int redemption, int frequency, int basis, bool price) {
            double freq = frequency;
            int months = 12 / frequency;
            DateTime start = lastInterest;
            // The odd last period from lastInterest to maturity is split into quasi-coupon
            // periods, each one regular period long.
            double quasiCount = (double)CouponCountInPeriod(start, maturity, frequency, basis);
            DateTime current = start;
            double dcSum = 0;
            double accruedSum = 0;
            double dc = 0;
            double accrued = 0;
            double remainingSum = 0;
            double index;
            DateTime next;
            double normalDays;
            DateTime from, to;
            double remaining;
            for (index = 1; index <= quasiCount; index++) {
                next = AddMonthsKeepMonthEnd(current, months, basis, false);
                normalDays = PeriodDayCount(current, next, basis);
                // Every quasi-period counts in full except the last, which is cut off at maturity.
                if (index < quasiCount) dc = normalDays; else dc = PeriodDayCount(current, maturity, basis);
                // A quasi-period ending before settlement accrues its full count. The one that
                // contains settlement accrues up to settlement, and later ones accrue nothing.
                if (next < settlement) accrued = dc; else if (current < settlement) accrued = PositiveDayCount(current, settlement, basis); else accrued = 0;
                from = settlement > current ? settlement : current;
                to = maturity < next ? maturity : next;
                // Remaining days are the overlap of the quasi-period with the stretch from
                // settlement to maturity.
                remaining = PositiveDayCount(from, to, basis);
                current = next;
                // Each count is expressed in units of its own regular period, so the sums count
                // fractions of coupon periods.
                dcSum += dc / normalDays;
                accruedSum += accrued / normalDays;
                remainingSum += remaining / normalDays;
            }
            double coupon = 100 * rate / freq;
            // Coupons are per 100 of face value. Example: rate 0.06 and frequency 2 give a coupon
            // of 3, and with dcSum 0.5 and redemption 100 the total is 101.5.
            double total = dcSum * coupon + redemption;
            double denominator = 0;
            double factor = 0;
            if (price) {
                denominator = remainingSum * value / freq + 1;
                factor = accruedSum * coupon;
                // Example: remainingSum 0.25 and yield 0.08 give a divisor of 1.01, and accruedSum
                // 0.25 gives 0.75 of accrued interest, so the price is 101.5 / 1.01 - 0.75 =
                // 99.745.
                return total / denominator - factor;
            }
            denominator = accruedSum * coupon + value;
            factor = freq / remainingSum;
            // For the yield, the accrued interest is added to the price to give the dirty amount
            // paid. The gain over it is then annualised by frequency over remainingSum.
            return (total - denominator) / denominator * factor;
        }

        // 折价发行证券的价格
        internal static object DiscountedPrice(DateTime settlement, DateTime maturity, double discount, double redemption, int basis) {
            if (discount <= 0)
                return ErrorType.Number;
            if (redemption <= 0)
                return ErrorType.Number;
            if (basis < 0 || basis > 4)
                return ErrorType.Number;
            if (settlement >= maturity)
                return ErrorType.Number;
            double yearDays = YearBasisDays(settlement, maturity, basis);
            double days = DayCount(settlement, maturity, 1, basis);
            // Example: redemption 100, discount 0.05 and 180 days under basis 2 give 100 - 0.05 *
            // 100 * 180 / 360 = 97.5.
            double ret = redemption - discount * redemption * days / yearDays;
            return ret;
        }

        // 国库券的等效收益率
        internal static object TreasuryBillYield(DateTime settlement, DateTime maturity, double discount) {
            if (discount <= 0)
                return ErrorType.Number;
            // Settlement equal to maturity is allowed here, which gives 0 days and the short
            // formula. Maturity more than one year after settlement is rejected.
            if (settlement > maturity)
                return ErrorType.Number;
            if (settlement.AddYears(1) < maturity)
                return ErrorType.Number;
            double result = 0;
            double days = ActualDays(settlement, maturity);

            // Terms over 182 days take the positive root of a quadratic in the yield, built from
            // the discounted price and the term measured in years of 365 days, or 366 when the
            // term is exactly 366 days.
            if (days > 182) {
                double price = (100 - discount * 100 * days / 360) / 100;
                double yearDays = 0;

                if (days == 366)
                    yearDays = 366;
                else
                    yearDays = 365;
                double term = System.Math.Pow(days / yearDays, 2) - (((2 * days) / yearDays) - 1) * (1 - 1 / price);
                double root = System.Math.Sqrt(term);
                double divisor = (((2 * days) / yearDays) - 1);
                result = 2 * (root - days / yearDays) / divisor;
            } else result = 365 * discount / (360 - discount * days);
            return result;
        }

        // 国库券每百元面值的价格
        internal static object TreasuryBillPrice(DateTime settlement, DateTime maturity, double discount) {
            if (discount <= 0)
                return ErrorType.Number;
            if (settlement > maturity)
                return ErrorType.Number;
            if (settlement.AddYears(1) < maturity)
                return ErrorType.Number;
            double result = 0;
            double days = ActualDays(settlement, maturity);
            // Example: discount 0.05 over 180 days gives 100 * (1 - 0.025) = 97.5.
            result = 100 * (1 - discount * days / 360);
            return result;
        }

        // 国库券的收益率
        internal static object TreasuryBillRateFromPrice(DateTime settlement, DateTime maturity, double price) {
            if (price <= 0)
                return ErrorType.Number;
            if (settlement >= maturity)
                return ErrorType.Number;
            if (settlement.AddYears(1) < maturity)
                return ErrorType.Number;
            double result = 0;
            double days = ActualDays(settlement, maturity);
            // Example: price 98 over 180 days gives 2 / 98 * 360 / 180, about 0.0408.
            result = (100 - price) / price * 360 / days;
            return result;
        }

        // 一次性付息证券的利率
        internal static object PriceChangeRate(DateTime settlement, DateTime maturity, double investment, double redemption, int basis) {
            if (investment <= 0)
                return ErrorType.Number;
            if (redemption <= 0)
                return ErrorType.Number;
            if (basis < 0 || basis > 4)
                return ErrorType.Number;
            if (settlement >= maturity)
                return ErrorType.Number;
            double yearDays = YearBasisDays(settlement, maturity, basis);
            double days = DayCount(settlement, maturity, 1, basis);
            // Example: 1000 invested and 1030 redeemed over 180 days under basis 2 give 0.03 * 360
            // / 180 = 0.06.
            double rate = (redemption - investment) / investment * yearDays / days;
            return rate;
        }

        // 首期付息日不固定的有价证券的收益率
        internal static object SolveIrregularBond(DateTime settlement, DateTime maturity, DateTime issue, DateTime firstCoupon, double rate, double price, int redemption, int frequency, int basis) {
            // This does no argument checks of its own. The value 0.05 is given both to the
            // constructor and as the starting guess, and any ErrorType from the solver is reported
            // as ErrorType.Value.
            OddFirstBondSolver solver = new OddFirstBondSolver(settlement, maturity, issue, firstCoupon, rate, redemption, frequency, basis, price, 0.05);
            object result = solver.Calculate(0.05);
            if (result is ErrorType)
                return ErrorType.Value;
            return result;
        }

        // 首期付息日不固定的有价证券的价格
        internal static object PriceOddLastCoupon(DateTime settlement, DateTime maturity, DateTime issue, DateTime firstCoupon, double rate, double yld, int redemption, int frequency, int basis) {
            if (frequency != 1 && frequency != 2 && frequency != 4)
                return ErrorType.Number;
            // Requires issue < settlement < firstCoupon < maturity, so the later casts of
            // CouponPeriodDays, CouponCountInPeriod and the checked coupon-date calls succeed.
            if (rate < 0 || yld < 0 || redemption < 0 || maturity <= firstCoupon || firstCoupon <= settlement || settlement <= issue || basis < 0 || basis > 4)
                return ErrorType.Number;

            int months = 12 / frequency;
            int backMonths = -months;
            double periodDays = (double)CouponPeriodDays(settlement, maturity, frequency, basis);
            double couponCount = (double)CouponCountInPeriod(settlement, maturity, frequency, basis);
            double freq = frequency;
            double firstPeriodDays = PositiveDayCount(issue, firstCoupon, basis);
            // The first period is short when issue to first coupon is fewer days than a regular
            // period, and long otherwise.
            if (firstPeriodDays < periodDays) {
                // 首期为短期
                double daysToFirst = PositiveDayCount(settlement, firstCoupon, basis);
                double accruedDays = PositiveDayCount(issue, settlement, basis);
                double growth = yld / freq + 1;
                double fraction = daysToFirst / periodDays;
                double compound = growth;
                // Redemption is discounted over the whole coupons left after the first, plus the
                // fraction of a period until the first coupon.
                double redemptionDiscount = System.Math.Pow(compound, couponCount - 1 + fraction);
                double redemptionValue = redemption / redemptionDiscount;
                // The first coupon is scaled by the first period's length in regular periods.
                // Example: 91 days against 182 pays half a coupon.
                double firstCouponValue = 100 * rate / freq * firstPeriodDays / periodDays / System.Math.Pow(compound, fraction);
                double couponSum = 0;
                for (int index = 2; index <= couponCount; index++) {
                    double couponValue = 100 * rate / freq / System.Math.Pow(compound, index - 1 + fraction);
                    couponSum += couponValue;
                }
                double couponRate = rate / freq;
                // Accrued interest runs from issue to settlement, measured against the regular
                // period length.
                double accruedInterest = accruedDays / periodDays * couponRate * 100;
                return redemptionValue + firstCouponValue + couponSum - accruedInterest;
            }
            // 首期为长期
            double quasiCount = (double)CouponCountInPeriod(issue, firstCoupon, frequency, basis);
            DateTime current = firstCoupon;
            double dcSum = 0;
            double accruedSum = 0;
            double dc = 0;
            double accrued = 0;
            for (double step = quasiCount; step >= 1; step--) {
                DateTime previous = AddMonthsKeepMonthEnd(current, backMonths, basis, false);
                double normalDays = 0;
                // Under basis 1 each quasi-period uses its own actual length; the other bases use
                // the fixed period length.
                if (basis == 1)
                    normalDays = PositiveDayCount(previous, current, basis);
                else
                    normalDays = periodDays;
                // The earliest quasi-period counts only from issue; later ones count in full.
                if (step > 1)
                    dc = normalDays;
                else
                    dc = PositiveDayCount(issue, current, basis);
                // Accrual in each quasi-period is the overlap of that quasi-period with the
                // stretch from issue to settlement.
                DateTime from = issue > previous ? issue : previous;
                DateTime to = settlement < current ? settlement : current;
                accrued = PositiveDayCount(from, to, basis);
                current = previous;
                dcSum += dc / normalDays;
                accruedSum += accrued / normalDays;
            }
            double daysToNext = 0;
            // Under bases 2 and 3 the days to the next coupon are counted directly; otherwise they
            // are the period length less the days since the previous coupon.
            if (basis == 2 || basis == 3) {
                DateTime nextCoupon = (DateTime)NextCouponChecked(settlement, firstCoupon, frequency, basis);
                daysToNext = PositiveDayCount(settlement, nextCoupon, basis);
            } else {
                DateTime previousCoupon = (DateTime)PreviousCouponChecked(settlement, firstCoupon, frequency, basis);
                double elapsed = DayCount(previousCoupon, settlement, 1, basis);
                daysToNext = periodDays - elapsed;
            }
            // Counts the whole periods between settlement and the first coupon, which come on top
            // of the fractional period.
            double periodsToFirst = CountCouponPeriods(firstCoupon, settlement, months, basis, true);
            double remainingCoupons = (double)CouponCountInPeriod(firstCoupon, maturity, frequency, basis);
            double longGrowth = yld / freq + 1;
            double longFraction = daysToNext / periodDays;
            double longCompound = longGrowth;
            // Redemption is discounted over the fraction, the whole periods before the first
            // coupon, and every coupon after it.
            double longRedemptionDiscount = System.Math.Pow(longCompound, longFraction + periodsToFirst + remainingCoupons);
            double longRedemptionValue = redemption / longRedemptionDiscount;
            // The long first coupon pays dcSum regular coupons and is discounted to the first
            // coupon date.
            double longFirstCouponValue = 100 * rate / freq * dcSum / System.Math.Pow(longCompound, periodsToFirst + longFraction);
            double longCouponSum = 0;
            for (int period = 1; period <= remainingCoupons; period++)
            {
                double longCouponValue = 100 * rate / freq / System.Math.Pow(longCompound, period + periodsToFirst + longFraction);
                longCouponSum += longCouponValue;
            }
            double longAccruedInterest = 100 * rate / freq * accruedSum;
            return longRedemptionValue + longFirstCouponValue + longCouponSum - longAccruedInterest;
        }

        // 定期付息证券每百元面值的价格
        internal static object PriceOddFirstCoupon(DateTime settlement, DateTime maturity, double rate, double yld, int redemption, int frequency, int basis, bool checkYield) {
            if (frequency != 1 && frequency != 2 && frequency != 4)
                return ErrorType.Number;
            if (rate < 0 || redemption <= 0 || settlement >= maturity || basis < 0 || basis > 4)
                return ErrorType.Number;

            // A negative yield is refused only when the caller asks for that check.
            if (checkYield && yld < 0) return ErrorType.Number;
            double count = (double)CouponCountInPeriod(settlement, maturity, frequency, basis);
            DateTime previousCoupon = (DateTime)PreviousCouponChecked(settlement, maturity, frequency, basis);
            double accruedDays = DayCount(previousCoupon, settlement, 1, basis);
            double periodDays = (double)CouponPeriodDays(settlement, maturity, frequency, basis);
            // The days to the next coupon are the period length less the accrued days, not a
            // separate count.
            double daysToNext = periodDays - accruedDays;
            double coupon = 100 * rate / frequency;
            double accruedInterest = coupon * accruedDays / periodDays;
            double result = 0;

            // Example for a single remaining coupon: redemption 100, coupon 3, half a period to
            // go, yield 0.08 and frequency 2 give 103 / 1.02 - 1.5, about 99.48.
            if (count == 1) result = (redemption + coupon) / (1 + daysToNext / periodDays * yld / frequency) - accruedInterest;
            else {
                // Redemption is discounted by one less than the coupon count plus the fraction to
                // the next coupon, and each coupon k by k - 1 plus that fraction.
                double redemptionValue = redemption / System.Math.Pow(1 + yld / frequency, count - 1 + daysToNext / periodDays);
                double couponSum = 0;

                for (int k = 1; k <= count; k++)
                    couponSum += coupon / System.Math.Pow(1 + yld / frequency, k - 1 + daysToNext / periodDays);
                result = redemptionValue + couponSum - accruedInterest;
            }
            return result;
        }

        // 到期付息证券每百元面值的价格
        internal static object PriceWithReinvestment(DateTime settlement, DateTime maturity, DateTime issue, double rate, double yld, int basis) {
            if (rate < 0 || yld < 0 || settlement >= maturity || basis < 0 || basis > 4)
                return ErrorType.Number;

            // The year length is taken over issue to settlement. Only settlement and maturity are
            // ordered by the checks; issue is not checked against them.
            double yearDays = YearBasisDays(issue, settlement, basis);
            double issueToMaturity = DayCount(issue, maturity, 1, basis);
            double issueToSettlement = DayCount(issue, settlement, 1, basis);
            // Days from settlement to maturity are the difference of two counts from issue, not a
            // count of their own.
            double settlementToMaturity = issueToMaturity - issueToSettlement;
            // Interest for the full term is paid at maturity with the redemption of 100. It is
            // discounted at simple interest over the remaining term, and then the interest accrued
            // since issue is taken off.
            double numerator = 100 + issueToMaturity / yearDays * rate * 100;
            double denominator = 1 + settlementToMaturity / yearDays * yld;
            double accrued = issueToSettlement / yearDays * rate * 100;
            return numerator / denominator - accrued;
        }

        // 到期付息证券的年收益率
        internal static object YieldWithReinvestment(DateTime settlement, DateTime maturity, DateTime issue, double rate, double price, int basis) {
            if (rate < 0 || price <= 0 || settlement >= maturity || basis < 0 || basis > 4)
                return ErrorType.Number;

            double yearDays = YearBasisDays(issue, settlement, basis);
            double issueToMaturity = DayCount(issue, maturity, 1, basis);
            double issueToSettlement = DayCount(issue, settlement, 1, basis);
            double settlementToMaturity = issueToMaturity - issueToSettlement;
            // This reverses the price formula: the value at maturity over the dirty price, minus
            // 1, annualised over the remaining term.
            double numerator = (issueToMaturity / yearDays) * rate + 1 - price / 100 - (issueToSettlement / yearDays) * rate;
            double denominator = price / 100 + (issueToSettlement / yearDays) * rate;
            double factor = yearDays / settlementToMaturity;
            return numerator / denominator * factor;
        }

        // 定期付息证券的收益率
        internal static object IrregularYield(DateTime settlement, DateTime maturity, double rate, double price, double redemption, int frequency, int basis) {
            if (frequency != 1 && frequency != 2 && frequency != 4)
                return ErrorType.Number;
            if (rate < 0 || price <= 0 || redemption <= 0 || settlement >= maturity || basis < 0 || basis > 4)
                return ErrorType.Number;

            double count = (double)CouponCountInPeriod(settlement, maturity, frequency, basis);
            double result = 0;

            // With at most one coupon left, the yield has a closed form: the gain over the dirty
            // price, scaled to a year by frequency and by the period length over the days to
            // redemption.
            if (count <= 1) {
                DateTime previousCoupon = (DateTime)PreviousCouponChecked(settlement, maturity, frequency, basis);
                double accruedDays = DayCount(previousCoupon, settlement, 1, basis);
                double periodDays = (double)CouponPeriodDays(settlement, maturity, frequency, basis);
                double daysToRedemption = periodDays - accruedDays;
                double pr = price;
                double numerator = redemption / 100 + rate / frequency - (pr / 100 + accruedDays / periodDays * rate / frequency);
                double denominator = pr / 100 + accruedDays / periodDays * rate / frequency;
                result = numerator / denominator * frequency * periodDays / daysToRedemption;
                return result;
            }

            // The solver takes redemption as an int, so a fractional value is truncated toward
            // zero, for example 100.75 becomes 100. Any ErrorType from the solver is reported as
            // ErrorType.Value.
            IrregularYieldSolver solver = new IrregularYieldSolver(settlement, maturity, rate, (int)redemption, frequency, basis, price, 0.001);
            object value = solver.Calculate(0.05);

            if (value is ErrorType)
                return ErrorType.Value;
            return value;
        }

        // 计算定期付息证券的久期(可选修正久期)
        private static double ComputeDuration(DateTime settlement, DateTime maturity, double coupon, double yld, int frequency, int basis, bool modified) {
            // These internal calls get arguments the public callers have already checked, so the
            // casts to double succeed.
            double accruedDays = (double)CouponDaysBeforeSettlement(settlement, maturity, frequency, basis);
            double periodDays = (double)CouponPeriodDays(settlement, maturity, frequency, basis);
            double count = (double)CouponCountInPeriod(settlement, maturity, frequency, basis);
            double daysToNext = periodDays - accruedDays;
            double fraction = daysToNext / periodDays;
            // This is the time of the last cash flow in periods: the fraction to the next coupon
            // plus the whole periods after it.
            double lastTime = fraction + count - 1;
            double growth = yld / frequency + 1;
            double lastDiscount = System.Math.Pow(growth, lastTime);
            double weightedRedemption = lastTime * 100 / lastDiscount;
            double redemptionValue = 100 / lastDiscount;
            double weightedSum = 0;
            double valueSum = 0;
            int period;
            double time, discount, couponValue;
            // Each coupon's present value is weighted by its time in periods. Redemption was
            // weighted the same way just above.
            for (period = 1; period <= count; period++) {
                time = period - 1 + fraction;
                discount = System.Math.Pow(growth, time);
                couponValue = 100 * coupon / frequency / discount;
                weightedSum += couponValue * time;
                valueSum += couponValue;
            }
            double weighted = weightedRedemption + weightedSum;
            double total = redemptionValue + valueSum;
            // The present-value-weighted mean time is turned into years by dividing by frequency,
            // and the modified form also divides by the one-period growth. Example: one coupon
            // with a full period to go gives 1 / 2 = 0.5 years.
            if (modified) return weighted / total / frequency / growth;
            return weighted / total / frequency;
        }

        // 结算日之前的上一个付息日
        internal static object PreviousCouponChecked(DateTime settlement, DateTime maturity, int frequency, int basis) {
            if (frequency != 1 && frequency != 2 && frequency != 4)
                return ErrorType.Number;
            if (settlement >= maturity || basis < 0 || basis > 4)
                return ErrorType.Number;
            return FindPreviousCouponDate(settlement, maturity, frequency, basis);
        }

        // 结算日之后的下一个付息日
        internal static object NextCouponChecked(DateTime settlement, DateTime maturity, int frequency, int basis) {
            if (frequency != 1 && frequency != 2 && frequency != 4)
                return ErrorType.Number;
            if (settlement >= maturity || basis < 0 || basis > 4)
                return ErrorType.Number;
            return NextCouponDate(settlement, maturity, frequency, basis);
        }

        // 计算结算日到到期日之间的付息次数
        internal static object CouponCountInPeriod(DateTime settlement, DateTime maturity, int frequency, int basis) {
            if (frequency != 1 && frequency != 2 && frequency != 4)
                return ErrorType.Number;
            if (settlement >= maturity || basis < 0 || basis > 4)
                return ErrorType.Number;

            // The count comes from whole months between the previous coupon and maturity. Example:
            // 2024-06-15 to 2025-06-15 is 12 months, which gives 12 * 2 / 12 = 2 coupons at
            // frequency 2.
            DateTime previousCoupon = FindPreviousCouponDate(settlement, maturity, frequency, basis);
            double months = (maturity.Year - previousCoupon.Year) * 12 + (maturity.Month - previousCoupon.Month);
            return months * frequency / 12;
        }

        // 计算投资的未来值
        internal static double ComputePresentValueDirect(double rate, double nper, double pmt, double pv, double type) {
            double result = 0;

            // This is a future value: the grown present value plus the grown payments, with the
            // sign flipped, and payments at the start of a period when type is 1. With a zero rate
            // it is a plain sum.
            if (rate == 0)
                result = -pv - pmt * nper;
            else {
                double growth = NumericFunctions.Power(1 + rate, nper);

                result = -pv * growth;
                // Example: rate 0.01, 12 periods, payment -100 and pv 0 give 100 * 0.126825 /
                // 0.01, about 1268.25.
                result -= pmt * (1 + type * rate) * (growth - 1) / rate;
            }
            return result;
        }

        // 计算投资的现值
        internal static double ComputePresentValueGuarded(double rate, double nper, double pmt, double fv, double type) {
            double result = 0;

            if (rate == 0)
                result = -fv - pmt * nper;
            else {
                result = -fv;
                double growth = System.Math.Pow(1 + rate, nper);

                // When the growth overflows to infinity, the fv term vanishes and the result is
                // the limit for a perpetuity.
                if (double.IsInfinity(growth))
                    result = -pmt * (1 + rate * type) / rate;
                else {
                    result -= pmt * (1 + type * rate) * ((growth - 1) / rate);
                    // Example: rate 0.01, 12 periods and payment -100 give 1268.25 / 1.126825,
                    // about 1125.51.
                    result /= growth;
                }
            }
            return result;
        }

        // 计算指定期间的本金偿还额
        internal static double ComputeFutureValue(double rate, double period, double nper, double pv, double fv, double type) {
            // Returns the principal part of the payment in the given period by running the balance
            // forward one period at a time.
            double payment = ComputePayment(rate, nper, pv, fv, type);
            double principal = payment;
            double interest = 0;

            // With payments at the start of a period, the first payment is applied to the balance
            // before any interest, and the loop runs one fewer time.
            if (type == 1) {
                period--;
                pv += payment;
            }

            // The loop compares an int with a double, so a fractional period runs up to the next
            // whole number. Example: rate 0.01, 12 periods and pv 1000 give a payment of about
            // -88.85; period 1 has interest 10 and principal about -78.85.
            for (int index = 0; index < period; index++) {
                interest = pv * rate;
                principal = payment + interest;
                pv += principal;
            }
            return principal;
        }

        // 计算指定期间的利息偿还额
        internal static double ComputeInterestPayment(double rate, double period, double nper, double pv, double fv, double type) {
            double payment = ComputePayment(rate, nper, pv, fv, type);
            double principal = 0;
            double interest = 0;

            // Same balance walk as ComputeFutureValue, but the interest of the last step is
            // returned with its sign flipped. Period 1 in the example gives -10. With type 1 and
            // period 1 the loop never runs, so the result is zero.
            if (type == 1) {
                period--;
                pv += payment;
            }

            for (int index = 0; index < period; index++) {
                interest = pv * rate;
                principal = payment + interest;
                pv += principal;
            }
            return -interest;
        }

        // 计算贷款的每期付款额
        internal static double ComputePayment(double rate, double nper, double pv, double fv, double type) {
            double result = 0;

            // With a zero rate the total is split evenly. With a zero nper the double division
            // gives an infinity or NaN, not an exception.
            if (rate == 0)
                result = -(fv + pv) / nper;
            else {
                double growth = System.Math.Pow(1 + rate, nper);
                if (double.IsInfinity(growth))
                    result = -pv * rate / (1 + rate * type);
                else {
                    result = -fv;
                    // Example: rate 0.01, 12 periods and pv 1000 give -1126.825 / 12.6825, about
                    // -88.85.
                    result = (result - pv * growth) / ((1 + type * rate) * ((growth - 1) / rate));
                }
            }
            return result;
        }

        // 迭代求解年金的每期利率
        internal static object ComputeInternalRateOfReturn(double nper, double pmt, double pv, double fv, double type, double guess) {
            // When the plain sum of the flows is zero, a zero rate already solves the equation, so
            // no iteration is needed.
            if ((pv + fv + pmt * nper) == 0) return 0d;
            InternalRateSolver solver = new InternalRateSolver();
            if (pmt < 0 && fv == 0) {
                // With payments out and no future value, -pmt/pv replaces the guess when it is
                // smaller in size. Example: -100 against 1000 gives 0.1. A pv of 0 gives infinity
                // here, so the guess is kept.
                double estimate = -pmt / pv;
                if (System.Math.Abs(estimate) < System.Math.Abs(guess)) guess = estimate;
            }
            return solver.Calculate(nper, pmt, pv, fv, type, guess);
        }

        // 计算投资的总期数
        internal static double ComputeNumberOfPeriods(double rate, double pmt, double pv, double fv, double type) {
            // Passes the same arguments, in the same order, to BondFunctions.PeriodCount in the
            // Formulas namespace.
            return global::Formulas.BondFunctions.PeriodCount(rate, pmt, pv, fv, type);
        }

        // 固定余额递减法计算的折旧值
        internal static object FixedDecliningDepreciation(double cost, double salvage, double life, double period, double month) {
            if (period > life + 1) return ErrorType.Number;

            if (period > life && month == 12) return ErrorType.Number;

            // Returning early on zero cost keeps salvage/cost from dividing by zero.
            if (cost == 0) return 0d;

            double rate = 1 - System.Math.Pow(salvage / cost, 1 / life);
            // The rate is rounded to three decimals. Example: cost 10000, salvage 1000 and life 5
            // give 1 - 0.1^0.2, about 0.369043, which becomes 0.369.
            rate = System.Math.Floor(rate * 1000 + 0.5) / 1000;

            // The first period is prorated by month; month 12 gives 3690 in the example.
            double total = cost * rate * month / 12;

            if (period <= 1) return total * period;

            // The loop adds the charges for periods 2 up to the one before the requested period,
            // so total holds the accumulated depreciation. Period 2 gives (10000 - 3690) * 0.369,
            // about 2328.39.
            for (int index = 2; index < period; index++)
                total += (cost - total) * rate;

            // Past the life, the extra period covers the months the first period left out.
            if (period > life) return (cost - total) * rate * (12 - month) / 12;
            return (cost - total) * rate;
        }

        // 双倍余额递减法计算的折旧值
        internal static object DecliningBalanceDepreciation(double cost, double salvage, double life, double period, double factor) {
            if (period >= life + 1) return ErrorType.Number;

            double rate = factor / life;
            double total = 0;
            double depreciation = 0;
            // The period is rounded half up to a whole count of steps. Each step charges the
            // smaller of the declining amount and what is left above salvage.
            int periods = (int)(period + 0.5);

            for (int index = 1; index <= periods; index++) {
                depreciation = System.Math.Min((cost - total) * rate, cost - total - salvage);
                total += depreciation;
            }
            // For a whole period the last step's charge is returned. Example: cost 1000, salvage
            // 100, life 5 and factor 2 give 400, 240 and 144 for periods 1 to 3.
            return (depreciation - (depreciation * (period - periods)));
        }

        // 可变余额递减法计算的累计折旧值
        internal static double VariableDepreciationTotal(
            double cost, double salvage, double life, double startPeriod, double endPeriod, double factor, bool noSwitch
        ) {
            // An end period past life + 1 returns 0 rather than an error.
            if (endPeriod > life + 1) return 0;

            double rate = factor / life;
            double total = 0;
            double sum = 0;
            double depreciation = 0;
            int periods = (int)(endPeriod + 0.5);

            for (int index = 1; index <= periods; index++) {
                depreciation = System.Math.Min((cost - total) * rate, cost - total - salvage);
                // Unless told not to, take straight-line over the life left once it is larger.
                if (!noSwitch)
                    depreciation = System.Math.Max(depreciation, (cost - total - salvage) / System.Math.Max(life - index + 1, 1));

                // Only the steps after startPeriod are summed, while every step reduces the book
                // value. Example: cost 1000, salvage 100, life 5, factor 2 from 0 to 2 give 400 +
                // 240 = 640, because straight-line (180, then 125) stays lower.
                if (startPeriod < index)
                    sum += depreciation;
                total += depreciation;
            }
            // A fractional end period adjusts the sum by a share of the last step: an end of 2.6
            // runs 3 steps and then takes off 0.4 of the third.
            return sum - (depreciation * (periods - endPeriod));
        }

        // 有价证券的贴现率
        internal static object DiscountRateForSecurity(DateTime settlement, DateTime maturity, double price, double redemption, int basis) {
            if (price <= 0)
                return ErrorType.Number;
            if (redemption <= 0)
                return ErrorType.Number;
            if (basis < 0 || basis > 4)
                return ErrorType.Number;
            if (settlement >= maturity)
                return ErrorType.Number;
            double yearDays = YearBasisDays(settlement, maturity, basis);
            double days = DayCount(settlement, maturity, 1, basis);
            double ratio = 1 - price / redemption;
            // Example: price 97.5 and redemption 100 over 180 days under basis 2 give 0.025 * 360
            // / 180 = 0.05.
            double rate = ratio * yearDays / days;
            return rate;
        }

        // 将分数表示的价格转换为小数表示
        internal static object DollarToDecimal(double fractionalDollar, double fraction) {
            if (fraction < 0) return ErrorType.Number;

            if (fraction == 0) return ErrorType.Div;

            // The int cast truncates toward zero and % keeps the sign of the input, so a negative
            // price splits into negative whole and fractional parts.
            double integer = (int)fractionalDollar;
            double part = fractionalDollar % 1;

            // The fractional part is read as a count of 1/fraction units and rescaled by the power
            // of ten above fraction. Example: 1.02 with fraction 16 gives 1 + 0.02 / 16 * 100 =
            // 1.125.
            double ret = integer + (part / fraction) * System.Math.Pow(10, 1 + (int)System.Math.Floor(System.Math.Log10(fraction)));
            return ret;
        }

        // 将小数表示的价格转换为分数表示
        internal static object DecimalToDollar(double decimalDollar, double fraction) {
            if (fraction < 0) return ErrorType.Number;

            if (fraction == 0) return ErrorType.Div;

            double integer = (int)decimalDollar;
            double part = decimalDollar % 1;
            // This reverses DollarToDecimal: 1.125 with fraction 16 gives 1 + 0.125 * 16 / 100 =
            // 1.02.
            double ret = integer + part * fraction / System.Math.Pow(10, 1 + (int)System.Math.Floor(System.Math.Log10(fraction)));
            return ret;
        }

        // 根据名义年利率和每年的计息期数计算有效年利率
        internal static object EffectiveInterestRate(double nominalRate, int periods) {
            if (nominalRate <= 0)
                return ErrorType.Number;
            if (periods < 1)
                return ErrorType.Number;

            // Example: nominal 0.12 compounded 12 times gives 1.01^12 - 1, about 0.126825.
            double rate = System.Math.Pow((1 + nominalRate / periods), periods) - 1;
            return rate;
        }

        // 根据有效年利率和每年的计息期数计算名义年利率
        internal static object NominalInterestRate(double effectiveRate, int periods) {
            if (effectiveRate <= 0)
                return ErrorType.Number;
            if (periods < 1)
                return ErrorType.Number;

            // This reverses EffectiveInterestRate: 0.126825 over 12 periods gives back about 0.12.
            double root = System.Math.Pow(effectiveRate + 1, 1d / periods);
            double rate = (root - 1) * periods;
            return rate;
        }

        // 一次性付息证券的利率
        internal static object ReturnOnPriceChange(DateTime settlement, DateTime maturity, double investment, double redemption, int basis) {
            if (investment <= 0)
                return ErrorType.Number;
            if (redemption <= 0)
                return ErrorType.Number;
            if (basis < 0 || basis > 4)
                return ErrorType.Number;
            if (settlement >= maturity)
                return ErrorType.Number;
            double yearDays = YearBasisDays(settlement, maturity, basis);
            double days = DayCount(settlement, maturity, 1, basis);
            // The formula matches PriceChangeRate.
            double rate = (redemption - investment) / investment * yearDays / days;
            return rate;
        }

        // 一次性付息证券到期收回的金额
        internal static object RequiredInvestment(DateTime settlement, DateTime maturity, double investment, double discount, int basis) {
            if (investment <= 0)
                return ErrorType.Number;
            if (discount <= 0)
                return ErrorType.Number;
            if (basis < 0 || basis > 4)
                return ErrorType.Number;
            if (settlement >= maturity)
                return ErrorType.Number;
            double yearDays = YearBasisDays(settlement, maturity, basis);
            double days = DayCount(settlement, maturity, 1, basis);
            double discountPart = discount * days / yearDays;
            // Example: 1000 invested at discount 0.05 over 180 of 360 days gives 1000 / 0.975,
            // about 1025.64.
            double amount = investment / (1 - discountPart);
            return amount;
        }

        // 按一系列利率计算复利后的未来值
        internal static double CompoundGrowthFactor(double principal, double[] schedule) {

            // Each rate compounds the running value once. An empty schedule returns the principal
            // unchanged, and 1000 with 0.1 and 0.05 gives 1155.
            foreach (double item in schedule) {
                double rate = (double)item;
                principal *= 1 + rate;
            }
            return principal;
        }

        // 两个期间之间累计支付的利息
        internal static double CumulativeInterestBetween(double rate, double nper, double pv, double startPeriod, double endPeriod, double type) {
            double principal = 0;
            double total = 0;
            double interest = 0;
            double payment = ComputePayment(rate, nper, pv, 0, type);
            int period = 1;

            // With start-of-period payments the first payment carries no interest, so interest is
            // counted from period 2.
            if (type == 1) {
                pv += payment;
                period++;
            }

            // The end period is truncated to a whole number. Example: rate 0.01, 12 periods, pv
            // 1000 and periods 1 to 2 give interest 10 and about 9.21, returned as about -19.21.
            for (; period <= (int)endPeriod; period++) {
                interest = pv * rate;
                principal = payment + interest;
                pv += principal;

                if (startPeriod <= period)
                    total += interest;
            }
            return -total;
        }

        // 特定期间内支付的利息
        internal static double AccruedInterestAmount(double rate, double period, double nper, double pv) {
            double installment = pv / nper;
            // Principal is repaid in equal parts, and interest is charged on the balance left
            // after the given number of repayments. Example: rate 0.01, pv 1200, 12 periods and
            // period 1 give -(1200 - 100) * 0.01 = -11.
            return -(pv - installment * period) * rate;
        }

        // 两个期间之间累计偿还的本金
        internal static object CumulativePrincipalBetween(double rate, double nper, double pv, double startPeriod, double endPeriod, double type) {
            if (rate <= 0)
                return ErrorType.Number;
            if (nper <= 0)
                return ErrorType.Number;
            if (!(pv > 0))
                return ErrorType.Number;

            double interest = 0;
            interest = CumulativeInterestBetween(rate, nper, pv, startPeriod, endPeriod, type);

            // Principal is the sum of the payments less the interest; the interest comes back
            // negated, so it is effectively added back. Example: 2 * -88.85 + 19.21 gives about
            // -158.49.
            return (endPeriod - startPeriod + 1) * ComputePayment(rate, nper, pv, 0, type) - interest;
        }

        // 按贴现率计算一系列现金流的净现值
        internal static double NetPresentValue(double rate, double[] values) {
            // The first value is discounted by a full period, so values[0] is treated as arriving
            // at the end of period 1. Example: rate 0.1 with 110 and 121 gives 100 + 100 = 200.
            double discount = rate + 1;
            double total = 0;

            for (int index = 0; index < values.Length; index++) {
                total += values[index] / discount;
                discount *= rate + 1;
            }
            return total;
        }

        // 修正内部收益率
        internal static object ModifiedInternalRateOfReturn(double[] values, double financeRate, double reinvestRate) {
            int negativeCount = 0;

            for (int index = 0; index < values.Length; ++index)
                if (values[index] < 0.0) ++negativeCount;

            // Without at least one negative and one non-negative flow the rate is undefined, so
            // ErrorType.Div is returned.
            if (negativeCount == 0 || negativeCount == values.Length)
                return ErrorType.Div;

            // Each flow keeps its position in the array, with zeros in the other array, so the
            // discount periods stay aligned.
            double[] positives = new double[values.Length];
            double[] negatives = new double[values.Length];

            for (int index = 0; index < values.Length; ++index) {
                if (values[index] < 0.0)
                    negatives[index] = values[index];
                else
                    positives[index] = values[index];
            }
            // The positive flows are compounded to the final period at the reinvestment rate, and
            // the negative flows are brought back to time zero at the finance rate.
            double futureValue = -NetPresentValue(reinvestRate, positives) * System.Math.Pow(1.0 + reinvestRate, (double)positives.Length);
            double presentValue = NetPresentValue(financeRate, negatives) * (1.0 + financeRate);
            // Example: -1000, 600 and 600 at finance 0.1 and reinvestment 0.12 give a future value
            // of 1272 against 1000, so the rate is the square root of 1.272 minus 1, about 0.1278.
            return System.Math.Pow(futureValue / presentValue, 1.0 / (values.Length - 1)) - 1.0;
        }

    }
}
