/*
 * Computes treasury-bill, annuity, depreciation, discount-security and coupon-bond figures,
 * returning plain doubles or IExpression results that wrap a number or an error node. Day counts
 * go through DaysByBasis and DaysInYear, which pick a counting rule from a basis code 0 to 4.
 * Coupon schedules come from PreviousCouponDate, FindCouponDate and CountCouponPeriods, which step
 * from a fixed date in 12/frequency-month jumps through AddCouponMonths. The annuity group builds
 * on PaymentAmount and replays the loan balance one period at a time to split payments into
 * interest and principal. The class has no fields, so each result depends only on its arguments
 * and calls may come in any order.
 */
using System;
using App.Formatting.Tokens;
namespace Formulas {
    /// <summary>
    /// Holds only static members and no fields; callers use it as a namespace of formula helpers
    /// and never need an instance.
    /// </summary>
    internal abstract class BondFunctions
    {
        /// <summary>
        /// Converts a bill's discount rate into a coupon-equivalent yield from the actual days
        /// between the two dates; terms over 182 days solve a quadratic, shorter ones use a simple
        /// ratio.
        /// </summary>
        internal static double TBillEquivalentYield(DateTime settlement, DateTime maturity, double discount)
        {
            double result = 0.0;
            double days = BondFunctions.DaysBetween(settlement, maturity);
            // days is a whole number because DaysBetween truncates, so this branch always starts
            // at 183 days.
            if (days > 182.0)
            {
                // Price per unit of face value, 1 - discount*days/360; for example discount 0.05
                // and 270 days give 1 - 0.05*0.75 = 0.9625.
                double price = (100.0 - discount * 100.0 * days / 360.0) / 100.0;
                double yearDays = 0.0;
                // A 366-day year is used only when the term is exactly 366 days; any other long
                // term divides by 365.
                if (days == 366.0)
                {
                    yearDays = 366.0;
                }
                else
                {
                    yearDays = 365.0;
                }
                double term = Math.Pow(days / yearDays, 2.0) - (2.0 * days / yearDays - 1.0) * (1.0 - 1.0 / price);
                double root = Math.Sqrt(term);
                double divisor = 2.0 * days / yearDays - 1.0;
                result = 2.0 * (root - days / yearDays) / divisor;
            }
            else
            {
                // Short-term case; discount 0.05 over 90 days gives 365*0.05/(360 - 4.5) =
                // 18.25/355.5, about 0.0513.
                result = 365.0 * discount / (360.0 - discount * days);
            }
            return result;
        }
        /// <summary>
        /// Price per 100 of face for a discount rate on a 360-day year; discount 0.05 over 90 days
        /// gives 100*(1 - 0.0125) = 98.75.
        /// </summary>
        internal static double TBillPrice(DateTime settlement, DateTime maturity, double discount)
        {
            double result = 0.0;
            double days = BondFunctions.DaysBetween(settlement, maturity);
            result = 100.0 * (1.0 - discount * days / 360.0);
            return result;
        }
        /// <summary>
        /// Inverts the price formula: (100 - price)/price scaled by 360/days. Price 98.75 over 90
        /// days gives 1.25/98.75*4, about 0.0506.
        /// </summary>
        internal static double TBillYield(DateTime settlement, DateTime maturity, double price)
        {
            double result = 0.0;
            double days = BondFunctions.DaysBetween(settlement, maturity);
            result = (100.0 - price) / price * 360.0 / days;
            return result;
        }
        /// <summary>
        /// Returns whole calendar days. TimeSpan.Days drops any time-of-day remainder, and the
        /// result is negative when end precedes start.
        /// </summary>
        private static double DaysBetween(DateTime start, DateTime end)
        {
            TimeSpan timeSpan = end.Subtract(start);
            return (double)timeSpan.Days;
        }
        /// <summary>
        /// Replays the balance of a loan with a level payment and totals the interest of periods
        /// startPeriod through endPeriod. Periods after endPeriod are never simulated.
        /// PaymentAmount gives a payment opposite in sign to presentValue, so each step adds
        /// interest and the negative payment to the balance. With rate 0.1, 2 periods and a loan of
        /// 100, the payment is -57.619. Period 1 interest is 10 and leaves 52.381; period 2
        /// interest is 5.238 and leaves 0; the sum over periods 1 to 2 is returned as -15.238.
        /// </summary>
        internal static double CumulativeInterestPaid(double rate, double periodCount, double presentValue, int startPeriod, int endPeriod, int type)
        {
            double principalChange = 0.0;
            double totalInterest = 0.0;
            double interest = 0.0;
            double payment = BondFunctions.PaymentAmount(rate, periodCount, presentValue, 0.0, (double)type);
            int period = 1;
            // With payments at the start of each period, the first payment reduces the balance
            // before any interest accrues, so period 1 carries no interest and the loop resumes at
            // period 2.
            if (type == 1)
            {
                presentValue += payment;
                period++;
            }
            // Interest accrues on the balance before the payment is applied, and every period up
            // to endPeriod is simulated so that later balances are right, but only periods from
            // startPeriod on are added.
            for (; period <= endPeriod; period++)
            {
                interest = presentValue * rate;
                principalChange = payment + interest;
                presentValue += principalChange;
                if (startPeriod <= period)
                {
                    totalInterest += interest;
                }
            }
            // Sign is flipped so that interest comes out with the same sign as the payments,
            // negative for a positive loan.
            return -totalInterest;
        }
        /// <summary>
        /// Principal repaid over the range is every payment in the range minus its interest.
        /// Continuing the 100-loan example over periods 1 to 2: 2*(-57.619) - (-15.238) = -100, the
        /// whole loan.
        /// </summary>
        internal static double CumulativePrincipalPaid(double rate, double periodCount, double presentValue, int startPeriod, int endPeriod, int type)
        {
            double interest = BondFunctions.CumulativeInterestPaid(rate, periodCount, presentValue, startPeriod, endPeriod, type);
            return (double)(endPeriod - startPeriod + 1) * BondFunctions.PaymentAmount(rate, periodCount, presentValue, 0.0, (double)type) - interest;
        }
        /// <summary>
        /// Level payment that turns presentValue into futureValue over periodCount periods; type 1
        /// means payments fall at the start of each period. Rate 0.1, 2 periods, pv 100, fv 0 and
        /// type 0 give -(100*1.21)/(0.21/0.1) = -121/2.1, about -57.619.
        /// </summary>
        internal static double PaymentAmount(double rate, double periodCount, double presentValue, double futureValue, double type)
        {
            double result = 0.0;
            // Without interest the payments just split pv and fv evenly; pv 100 over 4 periods
            // gives -25.
            if (rate == 0.0)
            {
                result = -(futureValue + presentValue) / periodCount;
            }
            else
            {
                double growth = Math.Pow(1.0 + rate, periodCount);
                if (double.IsInfinity(growth))
                {
                    result = -presentValue * rate / (1.0 + rate * type);
                }
                else
                {
                    result = -futureValue;
                    // Standard annuity payment: -(fv + pv*growth) divided by (1 + rate*type) times
                    // the annuity factor (growth - 1)/rate.
                    result = (result - presentValue * growth) / ((1.0 + type * rate) * ((growth - 1.0) / rate));
                }
            }
            return result;
        }
        /// <summary>
        /// Replays the balance exactly as CumulativeInterestPaid does and returns payment plus
        /// interest of the last replayed period, the principal part of payment number period. In
        /// the 100-loan example, period 1 returns -57.619 + 10 = -47.619. When the loop does not
        /// run, such as period 0, or period 1 with type 1, the whole payment is returned.
        /// </summary>
        internal static double FutureValueAnnuity(double rate, double period, double periodCount, double presentValue, double futureValue, double type)
        {
            double payment = BondFunctions.PaymentAmount(rate, periodCount, presentValue, futureValue, type);
            double result = payment;
            double interest = 0.0;
            // For start-of-period payments the first payment is applied up front and counts as one
            // of the requested periods, so one fewer loop pass remains.
            if (type == 1.0)
            {
                period -= 1.0;
                presentValue += payment;
            }
            // i is an int compared against a double, so a fractional period runs up to its
            // ceiling, e.g. 2.5 runs three passes.
            for (int i = 0; i < period; i++)
            {
                interest = presentValue * rate;
                result = payment + interest;
                presentValue += result;
            }
            return result;
        }
        /// <summary>
        /// Same replay as FutureValueAnnuity, but returns the negated interest of the last replayed
        /// period, i.e. the interest part of payment number period. For the 100-loan example,
        /// period 2 gives -5.238.
        /// </summary>
        internal static double FinalInterestAmount(double rate, double period, double periodCount, double presentValue, double futureValue, double type)
        {
            double payment = BondFunctions.PaymentAmount(rate, periodCount, presentValue, futureValue, type);
            double result = 0.0;
            double interest = 0.0;
            if (type == 1.0)
            {
                period -= 1.0;
                presentValue += payment;
            }
            for (int i = 0; i < period; i++)
            {
                interest = presentValue * rate;
                result = payment + interest;
                presentValue += result;
            }
            // When the loop never runs, interest is still 0 and the result is zero.
            return -interest;
        }
        /// <summary>
        /// Discounts targetValue and the payment stream back to the start by dividing by growth.
        /// With rate 0.1, 2 periods, payment -57.619, targetValue 0 and type 0, it yields
        /// 57.619*2.1/1.21 = 100, the loan that the payment repays.
        /// </summary>
        internal static double FutureValue(double rate, double periodCount, double payment, double targetValue, double type)
        {
            double result = 0.0;
            if (rate == 0.0)
            {
                // Without interest the starting amount is just the negated sum of targetValue and
                // all payments.
                result = -targetValue - payment * periodCount;
            }
            else
            {
                result = -targetValue;
                double growth = Math.Pow(1.0 + rate, periodCount);
                // If growth overflows, targetValue/growth vanishes and the value tends to a
                // perpetuity; payment -10 at rate 0.1 gives 100.
                if (double.IsInfinity(growth))
                {
                    result = -payment * (1.0 + rate * type) / rate;
                }
                else
                {
                    result -= payment * (1.0 + type * rate) * ((growth - 1.0) / rate);
                    result /= growth;
                }
            }
            return result;
        }
        /// <summary>
        /// Compounds startValue and the payments forward over periodCount periods. Rate 0.1, 2
        /// periods, startValue 100, payment -57.619 and type 0 give -121 + 57.619*2.1, i.e. 0, the
        /// balance left after the last payment.
        /// </summary>
        internal static double PresentValue(double rate, double periodCount, double payment, double startValue, double type)
        {
            double result = 0.0;
            if (rate == 0.0)
            {
                result = -startValue - payment * periodCount;
            }
            else
            {
                // Uses the local Power so that a whole number of periods is computed by repeated
                // squaring rather than Math.Pow.
                double growth = BondFunctions.Power(1.0 + rate, periodCount);
                result = -startValue * growth;
                result -= payment * (1.0 + type * rate) * (growth - 1.0) / rate;
            }
            return result;
        }
        /// <summary>
        /// Handles negative exponents as a reciprocal, fractional ones with Math.Pow and whole ones
        /// with IntegerPower.
        /// </summary>
        private static double Power(double baseValue, double exponent)
        {
            double result;
            if (exponent < 0.0)
            {
                result = 1.0 / BondFunctions.Power(baseValue, -exponent);
            }
            else
            {
                // The cast truncates, so an exponent counts as whole only when casting it back
                // gives the same double.
                int wholeExponent = (int)exponent;
                if (exponent != (double)wholeExponent)
                {
                    result = Math.Pow(baseValue, exponent);
                }
                else
                {
                    result = BondFunctions.IntegerPower(baseValue, wholeExponent);
                }
            }
            return result;
        }
        /// <summary>
        /// Exponentiation by squaring. For 1.1^5, exponent 5 is binary 101: product picks up 1.1,
        /// the base squares to 1.21 and then 1.4641, and product becomes 1.1*1.4641 = 1.61051 when
        /// the last bit is read.
        /// </summary>
        private static double IntegerPower(double baseValue, int exponent)
        {
            double result;
            // A zero base returns 0 before the exponent is checked, so 0^0 gives 0 here rather
            // than 1.
            if (baseValue == 0.0)
            {
                result = 0.0;
            }
            else
            {
                if (exponent == 0)
                {
                    result = 1.0;
                }
                else
                {
                    double product = 1.0;
                    // Each pass reads the lowest bit of exponent, multiplies it in when set,
                    // squares the base and halves the exponent, so the loop runs once per binary
                    // digit.
                    while (exponent != 0)
                    {
                        int remainder = exponent % 2;
                        int half = exponent / 2;
                        if (remainder != 0)
                        {
                            product *= baseValue;
                        }
                        baseValue *= baseValue;
                        exponent = half;
                    }
                    result = product;
                }
            }
            return result;
        }
        /// <summary>
        /// Fixed-rate declining-balance depreciation for period, with month months of service in
        /// the first year. With cost 1000, salvage 100 and life 6, the rate 1 - 0.1^(1/6) is about
        /// 0.3187, which rounds to 0.319.
        /// </summary>
        internal static double DecliningBalanceDepreciation(double cost, double salvage, double life, double period, double month)
        {
            double rate = 1.0 - Math.Pow(salvage / cost, 1.0 / life);
            // Rounds the rate to three decimals, half up, before any amount is computed.
            rate = Math.Floor(rate * 1000.0 + 0.5) / 1000.0;
            double accumulated = rate * month / 12.0;
            double result;
            // When the first partial year alone takes the whole cost, the result is 0 for every
            // period.
            if (accumulated == 1.0)
            {
                result = 0.0;
            }
            else
            {
                accumulated *= cost;
                // Periods up to one scale the first-year amount by period, so period 1 returns the
                // full 186.08 from the example.
                if (period <= 1.0)
                {
                    result = accumulated * period;
                }
                else
                {
                    if (period > 2.0)
                    {
                        for (int i = 2; (double)i < period; i++)
                        {
                            accumulated += (cost - accumulated) * rate;
                        }
                    }
                    // A period past life is the final stub year, covering the 12 - month months
                    // that the first year left out.
                    if (period > life)
                    {
                        result = (cost - accumulated) * rate * (12.0 - month) / 12.0;
                    }
                    else
                    {
                        result = (cost - accumulated) * rate;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Double-declining depreciation for the given period, where each period takes factor/life
        /// of the remaining book value until salvage is reached. Cost 1000, salvage 100, life 5 and
        /// factor 2 give 400, 240, 144 and 86.4 for periods 1 to 4. In period 5, 51.84 would pass
        /// salvage, so it is cut to 29.6.
        /// </summary>
        internal static double DoubleDecliningDepreciation(double cost, double salvage, double life, double period, double factor)
        {
            double depreciation = 0.0;
            double accumulated = 0.0;
            for (int i = 0; i < period; i++)
            {
                depreciation = (cost - accumulated) * factor / life;
                // Also taken when depreciation is NaN. The amount is clamped so that total
                // depreciation never goes below salvage.
                if (!(depreciation <= cost - salvage - accumulated))
                {
                    depreciation = cost - salvage - accumulated;
                    double result;
                    // The clamped amount is returned only when this is the requested period; a
                    // clamp in an earlier period means nothing is left, so later periods return 0,
                    // e.g. period 6 in the example above.
                    if ((double)i != period - 1.0)
                    {
                        result = 0.0;
                    }
                    else
                    {
                        result = depreciation;
                    }
                    return result;
                }
                accumulated += depreciation;
            }
            return depreciation;
        }
        /// <summary>
        /// Sums declining-balance depreciation for periods after startPeriod through endPeriod,
        /// where each period takes rate = factor/life of book value but no more than book value
        /// minus salvage.
        /// </summary>
        internal static double AccumulatedDepreciation(double cost, double salvage, double life, double startPeriod, double endPeriod, double factor, bool noSwitch)
        {
            double result;
            // End periods beyond life + 1 return 0 without simulating.
            if (endPeriod > life + 1.0)
            {
                result = 0.0;
            }
            else
            {
                double rate = factor / life;
                double accumulated = 0.0;
                double total = 0.0;
                double depreciation = 0.0;
                // Rounds endPeriod half up to the last whole period to simulate; 1.5 becomes 2.
                int lastPeriod = (int)(endPeriod + 0.5);
                for (int i = 1; i <= lastPeriod; i++)
                {
                    // Min keeps the period from depreciating below salvage. With cost 1000,
                    // salvage 100 and rate 0.4, periods 1 and 2 give 400 and 240.
                    depreciation = Math.Min((cost - accumulated) * rate, cost - accumulated - salvage);
                    if (startPeriod < (double)i)
                    {
                        total += depreciation;
                    }
                    accumulated += depreciation;
                }
                // Removes the part of the last simulated period beyond a fractional endPeriod.
                // From 0 to 1.5 this is 400 + 240 - 240*0.5 = 520; a whole endPeriod subtracts
                // nothing.
                result = total - depreciation * ((double)lastPeriod - endPeriod);
            }
            return result;
        }
        internal static double PeriodCount(double rate, double payment, double presentValue, double futureValue, double type)
        {
            // Closed-form number of periods: n = log_(1+rate)((pmt*(1+r*t)/r - fv)/(pv +
            // pmt*(1+r*t)/r)). Without interest the payments just cover pv and fv.
            if (rate == 0.0)
            {
                return -(presentValue + futureValue) / payment;
            }
            // Rate 0.1, payment -57.619, pv 100, fv 0 and type 0 give payment/rate = -576.19 and
            // ratio -576.19/(100 - 576.19), about 1.21, whose log base 1.1 is 2 periods.
            double ratio = (payment * (1.0 + rate * type) / rate - futureValue) / (presentValue + payment * (1.0 + rate * type) / rate);
            return Math.Log(ratio, 1.0 + rate);
        }
        /// <summary>
        /// Solves for the periodic rate that makes the annuity balance, returning a NumberValue on
        /// success and NumErrorNode when the solver reports failure.
        /// </summary>
        internal static IExpression InternalRateOfReturn(double periodCount, double payment, double presentValue, double futureValue, double type, double guess)
        {
            IExpression result;
            // If the undiscounted flows already cancel, the rate is 0 and the solver is skipped;
            // pv 100, 4 payments of -25 and fv 0 return 0.
            if (presentValue + futureValue + payment * periodCount == 0.0)
            {
                result = new NumberValue(0.0);
            }
            else
            {
                IrrSolver solver = new IrrSolver();
                // For outgoing payments with no future value, -payment/presentValue is a starting
                // estimate, and it replaces guess only when it is smaller in magnitude.
                if (payment < 0.0 && futureValue == 0.0)
                {
                    double estimate = -payment / presentValue;
                    if (Math.Abs(estimate) < Math.Abs(guess))
                    {
                        guess = estimate;
                    }
                }
                // A return of zero from Calculate is taken as convergence; any other code maps to
                // NumErrorNode.
                if (solver.Calculate(periodCount, payment, presentValue, futureValue, type, guess) == 0)
                {
                    result = new NumberValue((double)solver.GetResult());
                }
                else
                {
                    result = NumErrorNode.Instance;
                }
            }
            return result;
        }
        /// <summary>
        /// Days from the previous coupon date to settlement, counted with the rule the basis
        /// selects.
        /// </summary>
        internal static double DaysSincePreviousCoupon(DateTime settlement, DateTime maturity, int frequency, int basis)
        {
            double result;
            switch (basis)
            {
                // Basis 0 counts 30-day months with Days360, applying the end-of-month rules only
                // as the start date requires.
                case 0:
                    {
                        DateTime previous = BondFunctions.PreviousCouponDate(settlement, maturity, frequency, basis);
                        result = BondFunctions.Days360(previous, settlement, false);
                        break;
                    }
                case 1:
                    {
                        DateTime previous = BondFunctions.PreviousCouponDate(settlement, maturity, frequency, basis);
                        result = BondFunctions.DaysBetween(previous, settlement);
                        break;
                    }
                case 2:
                    {
                        DateTime previous = BondFunctions.PreviousCouponDate(settlement, maturity, frequency, basis);
                        result = BondFunctions.DaysBetween(previous, settlement);
                        break;
                    }
                case 3:
                    {
                        DateTime previous = BondFunctions.PreviousCouponDate(settlement, maturity, frequency, basis);
                        result = BondFunctions.DaysBetween(previous, settlement);
                        break;
                    }
                // Basis 4 counts 30-day months with the European rule, where any 31st counts as
                // the 30th.
                case 4:
                    {
                        DateTime previous = BondFunctions.PreviousCouponDate(settlement, maturity, frequency, basis);
                        result = BondFunctions.Days360European(previous, settlement);
                        break;
                    }
                // Basis codes outside 0 to 4 return 0 rather than failing.
                default:
                    result = 0.0;
                    break;
            }
            return result;
        }
        /// <summary>
        /// Length of the coupon period holding settlement. Bases 0, 2 and 4 use 360/frequency (180
        /// for semiannual), basis 3 uses 365/frequency (182.5), and basis 1 counts actual days
        /// between the surrounding coupon dates.
        /// </summary>
        internal static double DaysInCouponPeriod(DateTime settlement, DateTime maturity, int frequency, int basis)
        {
            double result;
            switch (basis)
            {
                case 0:
                    result = 360.0 / (double)frequency;
                    break;
                case 1:
                    // Basis 1 finds both coupon dates around settlement, so the result changes
                    // with month lengths, e.g. 181 or 184 days.
                    result = BondFunctions.ActualCouponPeriodDays(settlement, maturity, frequency);
                    break;
                case 2:
                    result = 360.0 / (double)frequency;
                    break;
                case 3:
                    result = 365.0 / (double)frequency;
                    break;
                case 4:
                    result = 360.0 / (double)frequency;
                    break;
                default:
                    result = 0.0;
                    break;
            }
            return result;
        }
        /// <summary>
        /// Days from settlement to the next coupon date, counted by basis.
        /// </summary>
        internal static double DaysToNextCoupon(DateTime settlement, DateTime maturity, int frequency, int basis)
        {
            double result;
            switch (basis)
            {
                case 0:
                    {
                        DateTime previous = BondFunctions.PreviousCouponDate(settlement, maturity, frequency, basis);
                        DateTime next = BondFunctions.NextCouponDate(settlement, maturity, frequency, basis);
                        // Basis 0 takes the full period with end adjustment forced, minus the days
                        // already elapsed. Previous Jan 15, next Jul 15 and settlement Mar 10 give
                        // 180 - 55 = 125.
                        double periodDays = BondFunctions.Days360(previous, next, true);
                        double elapsedDays = BondFunctions.Days360(previous, settlement, false);
                        result = periodDays - elapsedDays;
                        break;
                    }
                case 1:
                    result = BondFunctions.DaysBetween(settlement, BondFunctions.NextCouponDate(settlement, maturity, frequency, basis));
                    break;
                case 2:
                    result = BondFunctions.DaysBetween(settlement, BondFunctions.NextCouponDate(settlement, maturity, frequency, basis));
                    break;
                case 3:
                    result = BondFunctions.DaysBetween(settlement, BondFunctions.NextCouponDate(settlement, maturity, frequency, basis));
                    break;
                case 4:
                    result = BondFunctions.Days360European(settlement, BondFunctions.NextCouponDate(settlement, maturity, frequency, basis));
                    break;
                default:
                    result = 0.0;
                    break;
            }
            return result;
        }
        /// <summary>
        /// Coupon date following settlement on a schedule anchored at maturity. For maturity
        /// 2025-06-15, semiannual, settlement 2024-03-10, FindCouponDate steps back through
        /// 2024-12-15 and 2024-06-15 to 2023-12-15 and returns 2024-06-15, the last date still
        /// after settlement.
        /// </summary>
        internal static DateTime NextCouponDate(DateTime settlement, DateTime maturity, int frequency, int basis)
        {
            bool isMonthEnd = false;
            int lastDay = BondFunctions.DaysInMonth(settlement.Year, settlement.Month);
            if (lastDay == settlement.Day)
            {
                isMonthEnd = true;
            }
            // Integer division gives a negative step: -6 for frequency 2, -3 for 4, -12 for 1. A
            // frequency of 0 throws DivideByZeroException, and frequencies above 12 give a step of
            // 0.
            int months = -12 / frequency;
            return BondFunctions.FindCouponDate(settlement, maturity, months, basis, 0.0, isMonthEnd);
        }
        /// <summary>
        /// Latest coupon date on or before settlement, found by stepping back from maturity. With
        /// the dates of the example above, the stepping stops at 2023-12-15; a settlement that is
        /// itself a coupon date is returned as is.
        /// </summary>
        internal static DateTime PreviousCouponDate(DateTime settlement, DateTime maturity, int frequency, int basis)
        {
            // Month-end snapping follows the maturity date, and AddCouponMonths applies it only
            // under basis 1.
            bool keepMonthEnd = BondFunctions.IsLastDayOfMonth(maturity);
            int months = -12 / frequency;
            bool outOfRange = false;
            // For the usual negative step, a settlement after maturity has no coupon before it on
            // this schedule, so settlement itself is returned.
            outOfRange = ((months > 0) ? (settlement < maturity) : (maturity < settlement));
            DateTime result;
            if (outOfRange)
            {
                result = settlement;
            }
            else
            {
                DateTime couponDate = maturity;
                // Steps back until the date is no longer after settlement, so the loop ends on the
                // first coupon date at or before settlement.
                while (couponDate > settlement)
                {
                    couponDate = BondFunctions.AddCouponMonths(couponDate, months, basis, keepMonthEnd);
                    // A step that does not move earlier, which happens when months is zero or
                    // positive, would never end the loop, so settlement is returned instead.
                    if (couponDate >= maturity)
                    {
                        couponDate = settlement;
                        break;
                    }
                }
                result = couponDate;
            }
            return result;
        }
        /// <summary>
        /// Despite the name, this counts the coupon periods from the previous coupon date to
        /// maturity. Previous coupon 2023-12-15 and maturity 2025-06-15 span 18 months, giving
        /// 18*2/12 = 3 semiannual coupons still to be paid.
        /// </summary>
        internal static double CouponPeriodsElapsed(DateTime settlement, DateTime maturity, int frequency, int basis)
        {
            DateTime previous = BondFunctions.PreviousCouponDate(settlement, maturity, frequency, basis);
            // Counts whole calendar months only, so the day of month in either date does not
            // affect the count.
            double months = (double)((maturity.Year - previous.Year) * 12 + (maturity.Month - previous.Month));
            return months * (double)frequency / 12.0;
        }
        /// <summary>
        /// Accrued interest over an odd first coupon period: par*rate/frequency times the fraction
        /// of a regular period accrued. With par 1000, rate 0.06, semiannual, basis 0, first
        /// interest 2023-07-15, issue 2023-03-15 and settlement 2023-05-15, 60 of 180 days accrue
        /// and the result is 30*(1/3) = 10.
        /// </summary>
        internal static IExpression OddFirstCouponPrice(DateTime issue, DateTime firstInterest, DateTime settlement, double rate, double par, int frequency, int basis)
        {
            int months = 12 / frequency;
            DateTime periodStart;
            if (settlement > firstInterest)
            {
                // Coupon dates step back from settlement by 12/frequency months until they
                // fall before the first interest date, also when settlement is a coupon date.
                periodStart = BondFunctions.PreviousCouponDate(firstInterest.AddDays(-1), settlement, frequency, basis);
            }
            else
            {
                // When settlement is on or before the first interest date, the period starts one
                // regular period earlier, with month-end snapping enabled for basis 1.
                periodStart = BondFunctions.AddCouponMonths(firstInterest, -months, basis, true);
            }
            IExpression result;
            // A period start on or after the first interest date means no valid period was found,
            // so an error node is returned.
            if (periodStart >= firstInterest)
            {
                result = NumErrorNode.Instance;
            }
            else
            {
                // Interest accrues from the later of issue and period start, so an issue inside
                // the period shortens the accrual.
                DateTime accrualStart = (issue > periodStart) ? issue : periodStart;
                double days = BondFunctions.DaysByBasis(accrualStart, settlement, 1, basis);
                double periodDays = BondFunctions.DaysInCouponPeriod(periodStart, firstInterest, frequency, basis);
                double fraction = days / periodDays;
                // An issue before the period start adds the fraction for the days between issue
                // and period start, measured against a basis-specific period length.
                if (periodStart > issue)
                {
                    if (basis == 0)
                    {
                        bool adjustEnd = issue <= periodStart;
                        // Basis 0 counts 30/360 days from issue to the period start with end
                        // adjustment applied when issue is on or before it, then takes one day
                        // off.
                        days = BondFunctions.Days360(issue, accrualStart, adjustEnd) - 1.0;
                        periodDays = BondFunctions.DaysInCouponPeriod(periodStart, firstInterest, frequency, basis);
                    }
                    else
                    {
                        days = BondFunctions.DaysByBasis(issue, accrualStart, 1, basis);
                        if (basis == 2)
                        {
                            periodDays = BondFunctions.DaysInCouponPeriod(periodStart, firstInterest, frequency, basis);
                        }
                        else
                        {
                            if (basis == 3)
                            {
                                periodDays = 365.0 / (double)frequency;
                            }
                            else
                            {
                                periodDays = BondFunctions.DaysInCouponPeriod(periodStart, firstInterest, frequency, basis) - 2.0;
                            }
                        }
                    }
                    fraction += days / periodDays;
                }
                // Scales the coupon per period by the total accrued fraction; fractions over one
                // give more than a full coupon.
                result = new NumberValue(par * rate / (double)frequency * fraction);
            }
            return result;
        }
        /// <summary>
        /// Simple accrued interest, par*rate*days/yearDays; with basis 0, par 1000, rate 0.06 and
        /// 180 days it gives 1000*0.06*180/360 = 30.
        /// </summary>
        internal static double AccruedInterest(DateTime issue, DateTime settlement, double rate, double par, int basis)
        {
            double days = BondFunctions.DaysByBasis(issue, settlement, 1, basis);
            double yearDays = BondFunctions.DaysInYear(issue, settlement, basis);
            return par * rate * days / yearDays;
        }
        /// <summary>
        /// Discount rate implied by a price: (1 - price/redemption)*yearDays/days. Price 97.5,
        /// redemption 100 and 180 days at basis 0 give 0.025*2 = 0.05.
        /// </summary>
        internal static double DiscountRate(DateTime settlement, DateTime maturity, double price, double redemption, int basis)
        {
            double yearDays = BondFunctions.DaysInYear(settlement, maturity, basis);
            double days = BondFunctions.DaysByBasis(settlement, maturity, 1, basis);
            double ratio = 1.0 - price / redemption;
            return ratio * yearDays / days;
        }
        /// <summary>
        /// Yield on the amount paid rather than on redemption; price 97.5 and redemption 100 over
        /// 180/360 give 2.5/97.5*2, about 0.0513.
        /// </summary>
        internal static double DiscountYield(DateTime settlement, DateTime maturity, double price, double redemption, int basis)
        {
            double yearDays = BondFunctions.DaysInYear(settlement, maturity, basis);
            double days = BondFunctions.DaysByBasis(settlement, maturity, 1, basis);
            return (redemption - price) / price * yearDays / days;
        }
        /// <summary>
        /// Price from a discount rate, the inverse of DiscountRate; discount 0.05 and redemption
        /// 100 over 180/360 give 100 - 2.5 = 97.5.
        /// </summary>
        internal static double ReceivedAtMaturity(DateTime settlement, DateTime maturity, double discount, double redemption, int basis)
        {
            double yearDays = BondFunctions.DaysInYear(settlement, maturity, basis);
            double days = BondFunctions.DaysByBasis(settlement, maturity, 1, basis);
            return redemption - discount * redemption * days / yearDays;
        }
        /// <summary>
        /// Amount due at maturity for an investment bought at a discount; investment 97.5 with
        /// discount 0.05 over 180/360 gives 97.5/0.975 = 100.
        /// </summary>
        internal static double DiscountedPrice(DateTime settlement, DateTime maturity, double investment, double discount, int basis)
        {
            double yearDays = BondFunctions.DaysInYear(settlement, maturity, basis);
            double days = BondFunctions.DaysByBasis(settlement, maturity, 1, basis);
            double factor = discount * days / yearDays;
            return investment / (1.0 - factor);
        }
        /// <summary>
        /// Same yield formula as DiscountYield, with investment in place of price; investment 97.5
        /// and redemption 100 over half a year give about 0.0513.
        /// </summary>
        internal static double DiscountYieldRate(DateTime settlement, DateTime maturity, double investment, double redemption, int basis)
        {
            double yearDays = BondFunctions.DaysInYear(settlement, maturity, basis);
            double days = BondFunctions.DaysByBasis(settlement, maturity, 1, basis);
            return (redemption - investment) / investment * yearDays / days;
        }
        /// <summary>
        /// Weighted average time of the discounted cash flows, in years: each flow's discount
        /// exponent is weighted by its present value and the total is divided by frequency;
        /// modified further divides by 1 + yield/frequency. Settling on a coupon date with coupon
        /// and yield both 0.06, semiannual and 2 periods left, the present values are 2.9126,
        /// 2.8278 and 94.2596, the result is 1.9709/2, about 0.9854, and the modified form is about
        /// 0.9567.
        /// </summary>
        internal static double EffectiveInterestRate(DateTime settlement, DateTime maturity, double coupon, double yield, int frequency, int basis, bool modified)
        {
            double daysSince = BondFunctions.DaysSincePreviousCoupon(settlement, maturity, frequency, basis);
            double periodDays = BondFunctions.DaysInCouponPeriod(settlement, maturity, frequency, basis);
            double periods = BondFunctions.CouponPeriodsElapsed(settlement, maturity, frequency, basis);
            double daysToNext = periodDays - daysSince;
            double fraction = daysToNext / periodDays;
            // Discount exponent of redemption in periods. It equals the remaining period count
            // when settlement is on a coupon date, because the fraction is then 1.
            double lastPeriod = fraction + periods - 1.0;
            double discountBase = yield / (double)frequency + 1.0;
            double discountFactor = Math.Pow(discountBase, lastPeriod);
            double weightedRedemption = lastPeriod * 100.0 / discountFactor;
            double redemptionValue = 100.0 / discountFactor;
            double weightedCoupons = 0.0;
            // The loop counter is an int, so coupons fall on periods 1 to floor(lastPeriod); with
            // lastPeriod 2.5 they sit at 1 and 2 while redemption sits at 2.5.
            for (int i = 1; i <= lastPeriod; i++)
            {
                double weighted = (double)i * 100.0 * coupon / (double)frequency / Math.Pow(discountBase, (double)i);
                weightedCoupons += weighted;
            }
            double couponsValue = 0.0;
            for (int i = 1; i <= lastPeriod; i++)
            {
                double factor = Math.Pow(discountBase, (double)i);
                double value = 100.0 * coupon / (double)frequency / factor;
                couponsValue += value;
            }
            double numerator = weightedRedemption + weightedCoupons;
            double denominator = redemptionValue + couponsValue;
            double result;
            // Modified divides once more by the per-period growth factor 1 + yield/frequency.
            if (modified)
            {
                result = numerator / denominator / (double)frequency / discountBase;
            }
            else
            {
                result = numerator / denominator / (double)frequency;
            }
            return result;
        }
        /// <summary>
        /// Price per 100 from a yield, minus accrued interest. With rate 0.06, yield 0.06,
        /// redemption 100, semiannual, basis 0, 60 of 180 days accrued and one period left, it
        /// gives 103/(1 + (2/3)*0.03) - 1 = 103/1.02 - 1, about 99.98.
        /// </summary>
        internal static double IrregularPeriodYield(DateTime settlement, DateTime maturity, double rate, double yield, double redemption, int frequency, int basis)
        {
            double periods = BondFunctions.CouponPeriodsElapsed(settlement, maturity, frequency, basis);
            DateTime previous = BondFunctions.PreviousCouponDate(settlement, maturity, frequency, basis);
            double accruedDays = BondFunctions.DaysByBasis(previous, settlement, 1, basis);
            double periodDays = BondFunctions.DaysInCouponPeriod(settlement, maturity, frequency, basis);
            double daysToNext = periodDays - accruedDays;
            double coupon = 100.0 * rate / (double)frequency;
            // Accrued coupon since the previous coupon date, prorated by days; 3 * 60/180 = 1 in
            // the example.
            double accrued = coupon * accruedDays / periodDays;
            // Redemption is discounted over the whole periods left after the next coupon plus the
            // fraction until that coupon.
            double redemptionValue = redemption / Math.Pow(1.0 + yield / (double)frequency, periods - 1.0 + daysToNext / periodDays);
            double couponsValue = 0.0;
            for (int i = 1; i <= periods; i++)
            {
                // Coupon i is discounted by i-1 whole periods plus the fraction to the next
                // coupon.
                couponsValue += coupon / Math.Pow(1.0 + yield / (double)frequency, (double)(i - 1) + daysToNext / periodDays);
            }
            double result;
            if (periods == 1.0)
            {
                result = (redemption + coupon) / (1.0 + daysToNext / periodDays * yield / (double)frequency) - accrued;
            }
            else
            {
                result = redemptionValue + couponsValue - accrued;
            }
            return result;
        }
        /// <summary>
        /// Yield for a price when at most one coupon period remains, solved in closed form; longer
        /// terms fall back to YieldSolver.
        /// </summary>
        internal static IExpression OddLastCouponYield(DateTime settlement, DateTime maturity, double rate, double price, double redemption, int frequency, int basis)
        {
            IExpression result;
            // This branch covers one period left or fewer, counted from the previous coupon date
            // to maturity.
            if (BondFunctions.CouponPeriodsElapsed(settlement, maturity, frequency, basis) <= 1.0)
            {
                DateTime previous = BondFunctions.PreviousCouponDate(settlement, maturity, frequency, basis);
                double accruedDays = BondFunctions.DaysByBasis(previous, settlement, 1, basis);
                double periodDays = BondFunctions.DaysInCouponPeriod(settlement, maturity, frequency, basis);
                double numerator = redemption / 100.0 + rate / (double)frequency - (price / 100.0 + accruedDays / periodDays * rate / (double)frequency);
                double denominator = price / 100.0 + accruedDays / periodDays * rate / (double)frequency;
                result = new NumberValue(numerator / denominator * (double)frequency * periodDays / (periodDays - accruedDays));
            }
            else
            {
                // Longer terms are solved numerically by YieldSolver, starting from the fixed
                // values passed here.
                IExpression solved = new YieldSolver(settlement, maturity, rate, (int)redemption, frequency, basis, price, 0.001).Calculate(0.05);
                // A value category of zero on the solver's result is replaced by a Value error
                // expression; any other category is returned unchanged.
                if ((int)solved.GetValueCategory() != 0)
                {
                    result = solved;
                }
                else
                {
                    result = ErrorResult.FromCode(ErrorConverter.ToErrorCode(Aspose.Cells.ErrorType.Value));
                }
            }
            return result;
        }
        /// <summary>
        /// Price per 100 of a security that pays all its interest at maturity: the redemption
        /// amount with interest from issue is discounted by simple yield over the days left, then
        /// accrued interest is subtracted. Basis 0, issue to maturity 360 days and issue to
        /// settlement 90, rate and yield 0.06, give 106/1.045 - 1.5, about 99.935.
        /// </summary>
        internal static double OddPeriodPriceAdjusted(DateTime settlement, DateTime maturity, DateTime issue, double rate, double yield, int basis)
        {
            double yearDays = BondFunctions.DaysInYear(issue, settlement, basis);
            double issueToMaturity = BondFunctions.DaysByBasis(issue, maturity, 1, basis);
            double issueToSettlement = BondFunctions.DaysByBasis(issue, settlement, 1, basis);
            double settlementToMaturity = issueToMaturity - issueToSettlement;
            // Redemption plus interest for the whole span from issue to maturity.
            double numerator = 100.0 + issueToMaturity / yearDays * rate * 100.0;
            double denominator = 1.0 + settlementToMaturity / yearDays * yield;
            double accrued = issueToSettlement / yearDays * rate * 100.0;
            return numerator / denominator - accrued;
        }
        /// <summary>
        /// Inverse of OddPeriodPriceAdjusted: the simple yield from settlement to maturity implied
        /// by a price. Price 99.935 with the same dates gives about 0.0456/1.0144*360/270, which
        /// recovers 0.06.
        /// </summary>
        internal static double OddPeriodYieldAdjusted(DateTime settlement, DateTime maturity, DateTime issue, double rate, double price, int basis)
        {
            double yearDays = BondFunctions.DaysInYear(issue, settlement, basis);
            double issueToMaturity = BondFunctions.DaysByBasis(issue, maturity, 1, basis);
            double issueToSettlement = BondFunctions.DaysByBasis(issue, settlement, 1, basis);
            double settlementToMaturity = issueToMaturity - issueToSettlement;
            // Interest for the full span plus 1, less price and less the interest already accrued
            // at settlement.
            double numerator = issueToMaturity / yearDays * rate + 1.0 - price / 100.0 - issueToSettlement / yearDays * rate;
            double denominator = price / 100.0 + issueToSettlement / yearDays * rate;
            double scale = yearDays / settlementToMaturity;
            return numerator / denominator * scale;
        }
        /// <summary>
        /// Price per 100 of a bond with an odd first coupon. A short first period prorates the
        /// first coupon; a long one is split into regular quasi-coupon periods counted back from
        /// the first coupon.
        /// </summary>
        internal static double IrregularPeriodPrice(DateTime settlement, DateTime maturity, DateTime issue, DateTime firstCoupon, double rate, double yield, double redemption, int frequency, int basis)
        {
            int months = 12 / frequency;
            int backMonths = -months;
            double periodDays = BondFunctions.DaysInCouponPeriod(settlement, maturity, frequency, basis);
            double periods = BondFunctions.CouponPeriodsElapsed(settlement, maturity, frequency, basis);
            double periodsPerYear = (double)frequency;
            double firstPeriodDays = BondFunctions.NonNegativeDays(issue, firstCoupon, basis);
            double result;
            // The first period counts as short when issue to first coupon spans fewer days than a
            // regular period.
            if (firstPeriodDays < periodDays)
            {
                double settlementToCoupon = BondFunctions.NonNegativeDays(settlement, firstCoupon, basis);
                double issueToSettlement = BondFunctions.NonNegativeDays(issue, settlement, basis);
                double discountBase = yield / periodsPerYear + 1.0;
                double fraction = settlementToCoupon / periodDays;
                double redemptionFactor = Math.Pow(discountBase, periods - 1.0 + fraction);
                double redemptionValue = redemption / redemptionFactor;
                // The short first coupon is cut to firstPeriodDays/periodDays of a full coupon and
                // discounted only by the fraction to that coupon.
                double firstCouponValue = 100.0 * rate / periodsPerYear * firstPeriodDays / periodDays / Math.Pow(discountBase, fraction);
                double couponsValue = 0.0;
                // Full coupons start with the second; coupon i is discounted by i-1 periods plus
                // that fraction.
                for (int i = 2; i <= periods; i++)
                {
                    double couponValue = 100.0 * rate / periodsPerYear / Math.Pow(discountBase, (double)(i - 1) + fraction);
                    couponsValue += couponValue;
                }
                double couponRate = rate / periodsPerYear;
                double accrued = issueToSettlement / periodDays * couponRate * 100.0;
                result = redemptionValue + firstCouponValue + couponsValue - accrued;
            }
            else
            {
                // Number of quasi-periods from the period containing issue to the first coupon,
                // counted by whole months.
                double quasiPeriods = BondFunctions.CouponPeriodsElapsed(issue, firstCoupon, frequency, basis);
                DateTime periodEnd = firstCoupon;
                double coveredSum = 0.0;
                double accruedSum = 0.0;
                // Walks backwards from the first coupon, one quasi-period per pass, so k = 1 is
                // the earliest period, the one holding issue.
                for (double k = quasiPeriods; k >= 1.0; k -= 1.0)
                {
                    DateTime periodStart = BondFunctions.AddCouponMonths(periodEnd, backMonths, basis, true);
                    double quasiDays = 0.0;
                    // Only basis 1 measures each quasi-period by its actual length; other bases
                    // reuse the regular periodDays.
                    if (basis == 1)
                    {
                        quasiDays = BondFunctions.NonNegativeDays(periodStart, periodEnd, basis);
                    }
                    else
                    {
                        quasiDays = periodDays;
                    }
                    double coveredDays;
                    // Later quasi-periods are fully covered; the earliest one counts only from
                    // issue to its end.
                    if (k > 1.0)
                    {
                        coveredDays = quasiDays;
                    }
                    else
                    {
                        coveredDays = BondFunctions.NonNegativeDays(issue, periodEnd, basis);
                    }
                    // Accrual is the overlap of the period with issue to settlement;
                    // NonNegativeDays turns periods after settlement into zero.
                    DateTime accrualStart = (issue > periodStart) ? issue : periodStart;
                    DateTime accrualEnd = (settlement < periodEnd) ? settlement : periodEnd;
                    double accruedDays = BondFunctions.NonNegativeDays(accrualStart, accrualEnd, basis);
                    periodEnd = periodStart;
                    coveredSum += coveredDays / quasiDays;
                    accruedSum += accruedDays / quasiDays;
                }
                double daysToNext = 0.0;
                // Bases 2 and 3 count actual days to the next coupon; the others take the regular
                // period minus the days since the last coupon.
                if (basis != 2 && basis != 3)
                {
                    DateTime previous = BondFunctions.PreviousCouponDate(settlement, firstCoupon, frequency, basis);
                    double daysSince = BondFunctions.DaysByBasis(previous, settlement, 1, basis);
                    daysToNext = periodDays - daysSince;
                }
                else
                {
                    DateTime next = BondFunctions.NextCouponDate(settlement, firstCoupon, frequency, basis);
                    daysToNext = BondFunctions.NonNegativeDays(settlement, next, basis);
                }
                // Whole periods between the next coupon after settlement and the first coupon.
                // Settlement 2023-02-01 with first coupon 2023-12-01 and a 6-month step gives 1,
                // the period from June to December.
                double periodsToFirst = (double)BondFunctions.CountCouponPeriods(firstCoupon, settlement, months, basis, true);
                // Coupons paid after the first coupon up to maturity, counted in whole months.
                double remainingPeriods = BondFunctions.CouponPeriodsElapsed(firstCoupon, maturity, frequency, basis);
                double discountBase = yield / periodsPerYear + 1.0;
                double fraction = daysToNext / periodDays;
                // Redemption sits past the next-coupon fraction, the periods before the first
                // coupon and all coupons after it.
                double redemptionFactor = Math.Pow(discountBase, fraction + periodsToFirst + remainingPeriods);
                double redemptionValue = redemption / redemptionFactor;
                double firstCouponValue = 100.0 * rate / periodsPerYear * coveredSum / Math.Pow(discountBase, periodsToFirst + fraction);
                double couponsValue = 0.0;
                for (int i = 1; i <= remainingPeriods; i++)
                {
                    double couponValue = 100.0 * rate / periodsPerYear / Math.Pow(discountBase, (double)i + periodsToFirst + fraction);
                    couponsValue += couponValue;
                }
                double accrued = 100.0 * rate / periodsPerYear * accruedSum;
                result = redemptionValue + firstCouponValue + couponsValue - accrued;
            }
            return result;
        }
        /// <summary>
        /// Price or yield of a bond with an odd last coupon period, chosen by calculatePrice. The
        /// period from the last interest date to maturity is split into regular quasi-periods, and
        /// each contributes its covered, accrued and remaining fractions. Basis 0, semiannual, last
        /// interest Jan 15, settlement Mar 15 and maturity May 15 give covered 120/180, accrued
        /// 60/180 and remaining 60/180.
        /// </summary>
        internal static double AccruedYieldRate(DateTime settlement, DateTime maturity, DateTime lastInterest, double rate, double yieldOrPrice, double redemption, int frequency, int basis, bool calculatePrice)
        {
            double periodsPerYear = (double)frequency;
            int months = 12 / frequency;
            double periods = BondFunctions.CouponPeriodsElapsed(lastInterest, maturity, frequency, basis);
            DateTime periodStart = lastInterest;
            double coveredSum = 0.0;
            double accruedSum = 0.0;
            double remainingSum = 0.0;
            // Walks forward from the last interest date one regular step per pass.
            for (double k = 1.0; k <= periods; k += 1.0)
            {
                DateTime periodEnd = BondFunctions.AddCouponMonths(periodStart, months, basis, true);
                double quasiDays = BondFunctions.CouponDays(periodStart, periodEnd, basis);
                double coveredDays;
                // Only the final quasi-period is cut at maturity; earlier ones count as fully
                // covered.
                if (k < periods)
                {
                    coveredDays = quasiDays;
                }
                else
                {
                    coveredDays = BondFunctions.CouponDays(periodStart, maturity, basis);
                }
                double accruedDays;
                // Quasi-periods that end before settlement are fully accrued, one containing
                // settlement accrues up to it, and later ones accrue nothing.
                if (periodEnd < settlement)
                {
                    accruedDays = coveredDays;
                }
                else
                {
                    if (periodStart < settlement)
                    {
                        accruedDays = BondFunctions.NonNegativeDays(periodStart, settlement, basis);
                    }
                    else
                    {
                        accruedDays = 0.0;
                    }
                }
                // The remaining part is the overlap of the quasi-period with settlement to
                // maturity.
                DateTime remainingStart = (settlement > periodStart) ? settlement : periodStart;
                DateTime remainingEnd = (maturity < periodEnd) ? maturity : periodEnd;
                double remainingDays = BondFunctions.NonNegativeDays(remainingStart, remainingEnd, basis);
                periodStart = periodEnd;
                coveredSum += coveredDays / quasiDays;
                accruedSum += accruedDays / quasiDays;
                remainingSum += remainingDays / quasiDays;
            }
            double coupon = 100.0 * rate / periodsPerYear;
            double total = coveredSum * coupon + redemption;
            double result;
            // Price: total paid at maturity discounted by simple interest over the remaining
            // fraction, minus accrued. With rate and yield 0.06: 102/1.01 - 1, about 99.99.
            if (calculatePrice)
            {
                double discount = remainingSum * yieldOrPrice / periodsPerYear + 1.0;
                double accrued = accruedSum * coupon;
                result = total / discount - accrued;
            }
            else
            {
                // Yield: the gain from the dirty price to the total paid, annualised over the
                // remaining fraction. A price of about 99.99 gives (102 - 100.99)/100.99*6, about
                // 0.06.
                double dirtyPrice = accruedSum * coupon + yieldOrPrice;
                double scale = periodsPerYear / remainingSum;
                result = (total - dirtyPrice) / dirtyPrice * scale;
            }
            return result;
        }
        /// <summary>
        /// Degressive depreciation with a first period prorated by days and a coefficient that
        /// grows with asset life, returned as a rounded NumberValue. Invalid inputs and basis 2
        /// produce NumErrorNode.
        /// </summary>
        internal static IExpression CouponBondDiscount(double cost, DateTime purchaseDate, DateTime firstPeriodEnd, double salvage, double period, double rate, int basis)
        {
            IExpression result;
            // Requires non-negative cost, salvage, period and rate, salvage below cost, and
            // purchase before the end of the first period.
            if (!(cost < 0.0) && !(salvage < 0.0) && !(salvage >= cost) && !(period < 0.0) && !(purchaseDate >= firstPeriodEnd) && !(rate < 0.0))
            {
                if (basis != 2)
                {
                    // Life in periods is the reciprocal of the rate; rate 0.25 gives 4.
                    double life = 1.0 / rate;
                    // Lives strictly between 0 and 3 or between 4 and 5 return an error; 4 itself
                    // passes.
                    if ((life > 0.0 && life < 3.0) || (life > 4.0 && life < 5.0))
                    {
                        result = NumErrorNode.Instance;
                        return result;
                    }
                    // Rounds life up, so 5.5 counts as 6 periods.
                    double lifePeriods = Math.Ceiling(life);
                    if (cost != salvage && period <= lifePeriods)
                    {
                        // Coefficient 1.5 for 3 to 4 periods, 2 for 5 to 6 and 2.5 above 6; rate
                        // 0.25 with 4 periods becomes 0.375.
                        double coefficient = BondFunctions.DepreciationCoefficient(lifePeriods);
                        double adjustedRate = rate * coefficient;
                        // Basis 1 uses the calendar length of the purchase year; other bases use
                        // DaysInYear.
                        double yearDays = BondFunctions.YearLength(purchaseDate, basis);
                        // Under bases 1 and 3, February 28 and 29 of leap years are counted as the
                        // 28th.
                        DateTime start = BondFunctions.ClampFebruary(purchaseDate, basis);
                        DateTime end = BondFunctions.ClampFebruary(firstPeriodEnd, basis);
                        double firstDays = BondFunctions.DaysByBasis(start, end, 1, basis);
                        double firstDepreciation = firstDays / yearDays * adjustedRate * cost;
                        double depreciation;
                        // A zero first-period amount, e.g. purchase and period end on the same
                        // day, falls back to a full period and does not add the extra stub period.
                        if (firstDepreciation == 0.0)
                        {
                            depreciation = cost * adjustedRate;
                        }
                        else
                        {
                            depreciation = firstDepreciation;
                        }
                        double totalPeriods;
                        // A prorated first period adds one period to the schedule; life 4 becomes
                        // 5.
                        if (firstDepreciation == 0.0)
                        {
                            totalPeriods = lifePeriods;
                        }
                        else
                        {
                            totalPeriods = lifePeriods + 1.0;
                        }
                        double depreciable = cost - salvage;
                        double firstAmount;
                        // The first amount never exceeds cost minus salvage.
                        if (depreciation > depreciable)
                        {
                            firstAmount = depreciable;
                        }
                        else
                        {
                            firstAmount = depreciation;
                        }
                        // Cost 1000, 180 of 360 days and rate 0.375 give 187.5, which rounds to
                        // 188.
                        double roundedFirst = BondFunctions.RoundHalfAway(firstAmount);
                        double value;
                        if (period == 0.0)
                        {
                            value = roundedFirst;
                        }
                        else
                        {
                            // Later periods decline from cost minus the rounded first amount.
                            // Period 1 in the example depreciates 812*0.375 = 304.5 and returns
                            // 305.
                            value = BondFunctions.DegressiveDepreciation(1.0, 0.0, adjustedRate, cost - roundedFirst, totalPeriods, period, salvage);
                        }
                        result = new NumberValue(value);
                        return result;
                    }
                    result = NumberValue.Zero;
                    return result;
                }
            }
            result = NumErrorNode.Instance;
            return result;
        }
        /// <summary>
        /// Linear counterpart of CouponBondDiscount: a prorated first period, then rate*cost per
        /// period until cost minus salvage is used up. Invalid inputs and basis 2 produce
        /// NumErrorNode.
        /// </summary>
        internal static IExpression CouponBondValue(double cost, DateTime purchaseDate, DateTime firstPeriodEnd, double salvage, double period, double rate, int basis)
        {
            IExpression result;
            if (!(cost < 0.0) && !(salvage < 0.0) && !(salvage >= cost) && !(period < 0.0) && !(purchaseDate >= firstPeriodEnd) && !(rate < 0.0))
            {
                if (basis != 2)
                {
                    // No coefficient here, and unlike CouponBondDiscount there is no life-range
                    // check.
                    double lifePeriods = Math.Ceiling(1.0 / rate);
                    double yearDays = BondFunctions.YearLength(purchaseDate, basis);
                    DateTime start = BondFunctions.ClampFebruary(purchaseDate, basis);
                    DateTime end = BondFunctions.ClampFebruary(firstPeriodEnd, basis);
                    double firstDays = BondFunctions.DaysByBasis(start, end, 1, basis);
                    double firstDepreciation = firstDays / yearDays * rate * cost;
                    double depreciation;
                    if (firstDepreciation == 0.0)
                    {
                        depreciation = cost * rate;
                    }
                    else
                    {
                        depreciation = firstDepreciation;
                    }
                    double totalPeriods;
                    if (firstDepreciation == 0.0)
                    {
                        totalPeriods = lifePeriods;
                    }
                    else
                    {
                        totalPeriods = lifePeriods + 1.0;
                    }
                    double depreciable = cost - salvage;
                    double firstAmount;
                    if (depreciation > depreciable)
                    {
                        firstAmount = depreciable;
                    }
                    else
                    {
                        firstAmount = depreciation;
                    }
                    double value;
                    // Periods past the stub-extended life, or cost equal to salvage, give 0.
                    if (cost != salvage && period <= totalPeriods)
                    {
                        if (period == 0.0)
                        {
                            value = firstAmount;
                        }
                        else
                        {
                            double annualDepreciation = rate * cost;
                            double remaining = cost - salvage - firstAmount;
                            // Cost 1000, salvage 100, rate 0.25 and a 125 first amount give 250
                            // for periods 1 to 3, 25 for period 4 (all that remains of 775) and 0
                            // for period 5.
                            value = BondFunctions.LinearDepreciation(1.0, annualDepreciation, remaining, period);
                        }
                    }
                    else
                    {
                        value = 0.0;
                    }
                    result = new NumberValue(value);
                    return result;
                }
            }
            result = NumErrorNode.Instance;
            return result;
        }
        /// <summary>
        /// Modified internal rate of return over values[start..end): positive flows are compounded
        /// to the end at reinvestRate, negative flows are discounted to the start at financeRate.
        /// Flows -100, 60 and 60 at 10% both ways give about 0.1225.
        /// </summary>
        internal static IExpression ModifiedInternalRateOfReturn(double[] values, int start, int end, double financeRate, double reinvestRate)
        {
            int negativeCount = 0;
            for (int i = start; i < end; i++)
            {
                if (values[i] < 0.0)
                {
                    negativeCount++;
                }
            }
            IExpression result;
            // No negative values means no outlay to finance, so the result is a division-by-zero
            // error.
            if (negativeCount != 0)
            {
                if (negativeCount != end - start)
                {
                    // Values are split by sign and keep their original periods. Slots holding a
                    // value of the other sign stay zero in each group.
                    double[] positives = new double[end - start];
                    double[] negatives = new double[end - start];
                    for (int i = start; i < end; i++)
                    {
                        if (values[i] < 0.0)
                        {
                            negatives[i - start] = values[i];
                        }
                        else
                        {
                            positives[i - start] = values[i];
                        }
                    }
                    // NetPresentValue discounts the first slot by one period, so multiplying by
                    // (1+r)^n moves the total to the end of the last period. In the example,
                    // 94.666*1.331 is about 126, negated to stay positive against the negative
                    // outlays.
                    double futurePositive = -BondFunctions.NetPresentValue(reinvestRate, positives) * Math.Pow(1.0 + reinvestRate, (double)positives.Length);
                    // Multiplying by 1+financeRate moves the sum from one period before the first
                    // slot back to the first slot; -90.909*1.1 = -100 in the example.
                    double presentNegative = BondFunctions.NetPresentValue(financeRate, negatives) * (1.0 + financeRate);
                    // Root over the number of steps between the first and last value;
                    // sqrt(-126/-100) - 1 = sqrt(1.26) - 1, about 0.1225.
                    result = new NumberValue(Math.Pow(futurePositive / presentNegative, 1.0 / (double)(end - start - 1)) - 1.0);
                    return result;
                }
            }
            result = DivisionByZeroError.Instance;
            return result;
        }
        /// <summary>
        /// Discounts slot i by i+1 periods; [110] at 0.1 gives 100.
        /// </summary>
        private static double NetPresentValue(double rate, double[] values)
        {
            // The discount factor starts at one period and grows by 1+rate for each later slot.
            double discount = rate + 1.0;
            double total = 0.0;
            for (int i = 0; i < values.Length; i++)
            {
                total += values[i] / discount;
                discount *= rate + 1.0;
            }
            return total;
        }
        /// <summary>
        /// 30/360 day count with month-end rules. alwaysAdjustEnd forces a month-end end date to
        /// day 30; otherwise that only happens when the start is also a month end or day 30 or
        /// later. Jan 31 to Mar 31 gives 2*30 + 0 = 60, while Feb 28 2023 to Mar 31 2023 without
        /// the flag gives 30 + (31 - 30) = 31.
        /// </summary>
        private static double Days360(DateTime start, DateTime end, bool alwaysAdjustEnd)
        {
            int endDay = end.Day;
            int startDay = start.Day;
            // An end on the last day of February becomes day 30 only with the flag or when the
            // start is also February's last day.
            if (BondFunctions.IsLastDayOfFebruary(end))
            {
                if (alwaysAdjustEnd || BondFunctions.IsLastDayOfFebruary(start))
                {
                    endDay = 30;
                }
            }
            // Reads start.Day before the start is adjusted below, so a start on the 30th or 31st
            // still turns an end on the 31st into day 30.
            if (endDay == 31)
            {
                if (alwaysAdjustEnd || start.Day >= 30)
                {
                    endDay = 30;
                }
            }
            // Both a start on the 31st and a start on February's last day count as day 30.
            if (start.Day == 31)
            {
                startDay = 30;
            }
            if (BondFunctions.IsLastDayOfFebruary(start))
            {
                startDay = 30;
            }
            return (double)(end.Year - start.Year) * 360.0 + (double)(end.Month - start.Month) * 30.0 + (double)(endDay - startDay);
        }
        /// <summary>
        /// European 30/360: any 31st counts as the 30th, with no February rule; Feb 28 to Mar 31
        /// gives 30 + (30 - 28) = 32.
        /// </summary>
        private static double Days360European(DateTime start, DateTime end)
        {
            int endDay = end.Day;
            int startDay = start.Day;
            if (startDay == 31)
            {
                startDay = 30;
            }
            if (endDay == 31)
            {
                endDay = 30;
            }
            // Building dates with day 30 cannot fail, since only months with 31 days are changed.
            return BondFunctions.Days360Difference(new DateTime(start.Year, start.Month, startDay), new DateTime(end.Year, end.Month, endDay));
        }
        /// <summary>
        /// Plain 30/360 difference of the date parts; days may be negative and are offset by the
        /// month count.
        /// </summary>
        private static double Days360Difference(DateTime start, DateTime end)
        {
            double years = (double)(end.Year - start.Year);
            double months = (double)(end.Month - start.Month);
            double days = (double)(end.Day - start.Day);
            return years * 360.0 + months * 30.0 + days;
        }
        /// <summary>
        /// 365-day counting: whole-year difference times 365 plus actual days within the end year,
        /// ignoring leap days between the years. 2023-03-01 to 2025-02-15 gives 730 - 14 = 716.
        /// </summary>
        private static double Days365(DateTime start, DateTime end)
        {
            DateTime adjustedStart = start;
            DateTime adjustedEnd = end;
            if (start.Day > 28 && start.Month == 2)
            {
                adjustedStart = new DateTime(adjustedStart.Year, adjustedStart.Month, 28);
            }
            if (end.Day > 28 && end.Month == 2)
            {
                adjustedEnd = new DateTime(adjustedEnd.Year, adjustedEnd.Month, 28);
            }
            // Moves the start into the end's year; DaysBetween may then be negative, as with -14
            // in the example above.
            DateTime sameYearStart = new DateTime(adjustedEnd.Year, adjustedStart.Month, adjustedStart.Day);
            return (double)(adjustedEnd.Year - adjustedStart.Year) * 365.0 + BondFunctions.DaysBetween(sameYearStart, adjustedEnd);
        }
        private static bool IsLastDayOfFebruary(DateTime date)
        {
            bool result;
            if (date.Month == 2)
            {
                result = BondFunctions.IsLastDayOfMonth(date);
            }
            else
            {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Checks whether the next day falls in another month, so leap years need no special case.
        /// </summary>
        private static bool IsLastDayOfMonth(DateTime date)
        {
            int month = date.Month;
            date = date.AddDays(1.0);
            return date.Month != month;
        }
        /// <summary>
        /// February comes from the calendar (28 or 29); April, June, September and November give
        /// 30, and any other month number gives 31.
        /// </summary>
        private static int DaysInMonth(int year, int month)
        {
            int result;
            switch (month)
            {
                case 2:
                    {
                        DateTime firstOfNextMonth = new DateTime(year, month + 1, 1);
                        result = firstOfNextMonth.AddDays(-1.0).Day;
                        break;
                    }
                default:
                    result = 31;
                    break;
                case 4:
                case 6:
                case 9:
                case 11:
                    result = 30;
                    break;
            }
            return result;
        }
        /// <summary>
        /// Basis-1 coupon period length in actual days, between the coupon dates before and after
        /// settlement.
        /// </summary>
        private static double ActualCouponPeriodDays(DateTime settlement, DateTime maturity, int frequency)
        {
            DateTime previous = BondFunctions.PreviousCouponDate(settlement, maturity, frequency, 1);
            DateTime next = BondFunctions.NextCouponDate(settlement, maturity, frequency, 1);
            return BondFunctions.DaysBetween(previous, next);
        }
        /// <summary>
        /// Steps back from maturity by months while the date is after settlement, keeping the last
        /// date still after it, which is the next coupon date. A settlement after maturity returns
        /// settlement.
        /// </summary>
        private static DateTime FindCouponDate(DateTime settlement, DateTime maturity, int months, int basis, double reserved, bool endOfMonth)
        {
            bool outOfRange = false;
            if (months > 0)
            {
                outOfRange = (settlement < maturity);
            }
            else
            {
                outOfRange = (maturity < settlement);
            }
            DateTime result;
            if (outOfRange)
            {
                result = settlement;
            }
            else
            {
                DateTime couponDate = maturity;
                DateTime nextDate = maturity;
                // A settlement at or after maturity skips the loop, and maturity itself is
                // returned.
                while (couponDate > settlement)
                {
                    nextDate = couponDate;
                    couponDate = BondFunctions.AddCouponMonths(couponDate, months, basis, true);
                    if (couponDate >= maturity)
                    {
                        break;
                    }
                }
                result = nextDate;
            }
            return result;
        }
        /// <summary>
        /// Shifts a date by months. DateTime.AddMonths clamps to the end of a shorter month, so Aug
        /// 31 minus 6 months gives Feb 28 in 2023.
        /// </summary>
        private static DateTime AddCouponMonths(DateTime date, int months, int basis, bool keepMonthEnd)
        {
            DateTime shifted = date.AddMonths(months);
            // Basis 1 only: a month-end date stays on a month end after shifting, e.g. Feb 28 2023
            // plus 6 months becomes Aug 31, not Aug 28.
            if (keepMonthEnd && basis == 1 && BondFunctions.IsLastDayOfMonth(date) && !BondFunctions.IsLastDayOfMonth(shifted))
            {
                shifted = new DateTime(shifted.Year, shifted.Month, BondFunctions.DaysInMonth(shifted.Year, shifted.Month));
            }
            return shifted;
        }
        /// <summary>
        /// Day count between two dates by basis; unknown bases return 0. Every caller in this class
        /// passes mode 1, so bases 2 and 3 count actual days.
        /// </summary>
        private static double DaysByBasis(DateTime start, DateTime end, byte mode, int basis)
        {
            double result = 0.0;
            switch (basis)
            {
                case 0:
                    result = BondFunctions.Days360(start, end, false);
                    break;
                case 1:
                    result = BondFunctions.DaysBetween(start, end);
                    break;
                case 2:
                    {
                        // mode 1 gives actual days; other modes switch basis 2 to 30/360 and basis
                        // 3 to 365-day counting.
                        if (mode == 1)
                        {
                            result = BondFunctions.DaysBetween(start, end);
                        }
                        else
                        {
                            result = BondFunctions.Days360(start, end, false);
                        }
                        break;
                    }
                case 3:
                    {
                        if (mode == 1)
                        {
                            result = BondFunctions.DaysBetween(start, end);
                        }
                        else
                        {
                            result = BondFunctions.Days365(start, end);
                        }
                        break;
                    }
                case 4:
                    result = BondFunctions.Days360European(start, end);
                    break;
            }
            return result;
        }
        /// <summary>
        /// Year length for a basis: 365 for basis 3, 360 for 0, 2, 4 and unknown codes, and an
        /// actual length for basis 1.
        /// </summary>
        private static double DaysInYear(DateTime start, DateTime end, int basis)
        {
            double result;
            switch (basis)
            {
                default:
                    result = 360.0;
                    break;
                case 0:
                    result = 360.0;
                    break;
                case 1:
                    // A span within one year counts 366 when a leap day is involved and 365
                    // otherwise.
                    if (BondFunctions.IsWithinOneYear(start, end))
                    {
                        if (BondFunctions.SpansLeapYear(start, end))
                        {
                            result = 366.0;
                        }
                        else
                        {
                            result = 365.0;
                        }
                    }
                    else
                    {
                        // Longer spans average whole calendar years: 2023 through 2025 holds 1096
                        // days over 3 years, about 365.33.
                        double years = (double)(end.Year - start.Year + 1);
                        double days = BondFunctions.DaysBetween(new DateTime(start.Year, 1, 1), new DateTime(end.Year + 1, 1, 1));
                        result = days / years;
                    }
                    break;
                case 2:
                    result = 360.0;
                    break;
                case 3:
                    result = 365.0;
                    break;
                case 4:
                    result = 360.0;
                    break;
            }
            return result;
        }
        /// <summary>
        /// True for the same year, or for the next year up to the same month and day: 2023-03-15 to
        /// 2024-03-15 is within, 2024-03-16 is not.
        /// </summary>
        private static bool IsWithinOneYear(DateTime start, DateTime end)
        {
            bool result;
            if (start.Year != end.Year && end.Year == start.Year + 1)
            {
                if (start.Month > end.Month)
                {
                    result = true;
                }
                else
                {
                    if (start.Month == end.Month)
                    {
                        result = (start.Day >= end.Day);
                    }
                    else
                    {
                        result = false;
                    }
                }
            }
            else
            {
                if (start.Year == end.Year)
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            return result;
        }
        /// <summary>
        /// True when both dates share a leap year, when the end is February 29, or when
        /// ContainsLeapDay finds a February 29 between them.
        /// </summary>
        private static bool SpansLeapYear(DateTime start, DateTime end)
        {
            bool result;
            if (start.Year == end.Year && BondFunctions.IsLeapYear((double)start.Year))
            {
                result = true;
            }
            else
            {
                bool endsOnLeapDay = end.Month == 2 && end.Day == 29;
                result = (endsOnLeapDay || BondFunctions.ContainsLeapDay(start, end));
            }
            return result;
        }
        /// <summary>
        /// Same leap year: true when the span crosses from February or earlier into March or later.
        /// Consecutive years: a leap start year needs a start in January or February, a leap end
        /// year needs an end after February. Spans over more than one year give false.
        /// </summary>
        private static bool ContainsLeapDay(DateTime start, DateTime end)
        {
            bool result;
            if (start.Year == end.Year && BondFunctions.IsLeapYear((double)start.Year))
            {
                result = (start.Month <= 2 && end.Month > 2);
            }
            else
            {
                if (start.Year == end.Year)
                {
                    result = false;
                }
                else
                {
                    if (end.Year == start.Year + 1)
                    {
                        if (BondFunctions.IsLeapYear((double)start.Year))
                        {
                            result = (start.Month <= 2);
                        }
                        else
                        {
                            bool endYearIsLeap = BondFunctions.IsLeapYear((double)end.Year);
                            result = (endYearIsLeap && end.Month > 2);
                        }
                    }
                    else
                    {
                        result = false;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Gregorian rule: divisible by 4 except centuries not divisible by 400, so 1900 is not a
        /// leap year and 2000 is.
        /// </summary>
        private static bool IsLeapYear(double year)
        {
            bool result;
            if (year % 4.0 == 0.0)
            {
                result = ((year % 100.0 != 0.0) || year % 400.0 == 0.0);
            }
            else
            {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Basis 1 takes the calendar length of the date's own year; other bases defer to
        /// DaysInYear with the same date at both ends.
        /// </summary>
        private static double YearLength(DateTime date, int basis)
        {
            double result;
            if (basis == 1)
            {
                if (BondFunctions.IsLeapYear((double)date.Year))
                {
                    result = 366.0;
                }
                else
                {
                    result = 365.0;
                }
            }
            else
            {
                result = BondFunctions.DaysInYear(date, date, basis);
            }
            return result;
        }
        /// <summary>
        /// Under bases 1 and 3, February 28 and 29 of a leap year both map to the 28th; other dates
        /// and bases pass through.
        /// </summary>
        private static DateTime ClampFebruary(DateTime date, int basis)
        {
            if (basis == 1 || basis == 3)
            {
                if (BondFunctions.IsLeapYear((double)date.Year) && date.Month == 2 && date.Day >= 28)
                {
                    return new DateTime(date.Year, date.Month, 28);
                }
            }
            return date;
        }
        /// <summary>
        /// Negative spans become zero, so periods entirely outside a range add nothing to the sums
        /// above.
        /// </summary>
        private static double NonNegativeDays(DateTime start, DateTime end, int basis)
        {
            return Math.Max(BondFunctions.DaysByBasis(start, end, 1, basis), 0.0);
        }
        /// <summary>
        /// Counts steps of months from start until reaching or passing end, minus one. Settlement
        /// Feb 1 to first coupon Dec 1 with a 6-month step passes Aug 1 and Feb 1, so it returns 1.
        /// </summary>
        private static int CountCouponPeriods(DateTime end, DateTime start, int months, int basis, bool keepMonthEnd)
        {
            bool outOfRange;
            if (months > 0)
            {
                outOfRange = (end < start);
            }
            else
            {
                outOfRange = (start < end);
            }
            int result;
            if (outOfRange)
            {
                result = 0;
            }
            else
            {
                // Starts at -1 so that the step reaching or passing end is not counted.
                int count = -1;
                DateTime current = start;
                while (current < end)
                {
                    current = BondFunctions.AddCouponMonths(current, months, basis, true);
                    count++;
                }
                result = count;
            }
            return result;
        }
        /// <summary>
        /// Basis 0 measures quasi-periods with end adjustment forced, so a period ending on a month
        /// end counts as a full 30-day month.
        /// </summary>
        private static double CouponDays(DateTime start, DateTime end, int basis)
        {
            double result;
            if (basis == 0)
            {
                result = BondFunctions.Days360NonNegative(start, end);
            }
            else
            {
                result = BondFunctions.NonNegativeDays(start, end, basis);
            }
            return result;
        }
        private static double Days360NonNegative(DateTime start, DateTime end)
        {
            return Math.Max(BondFunctions.Days360(start, end, true), 0.0);
        }
        /// <summary>
        /// Maps whole-period life to a degressive coefficient; 2 periods gives 1.0, 4 gives 1.5, 6
        /// gives 2.0 and 7 gives 2.5.
        /// </summary>
        private static double DepreciationCoefficient(double lifePeriods)
        {
            double result;
            if (lifePeriods >= 3.0 && lifePeriods <= 4.0)
            {
                result = 1.5;
            }
            else
            {
                if (lifePeriods >= 5.0 && lifePeriods <= 6.0)
                {
                    result = 2.0;
                }
                else
                {
                    if (lifePeriods > 6.0)
                    {
                        result = 2.5;
                    }
                    else
                    {
                        result = 1.0;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Rounds half away from zero: 2.5 gives 3 and -2.5 gives -3.
        /// </summary>
        private static double RoundHalfAway(double value)
        {
            double result;
            if (value > 0.0)
            {
                result = Math.Floor(value + 0.5);
            }
            else
            {
                result = Math.Ceiling(value - 0.5);
            }
            return result;
        }
        /// <summary>
        /// Tolerance for comparing period counts made of doubles.
        /// </summary>
        private static bool NearlyEqual(double first, double second)
        {
            return Math.Abs(first - second) < 0.0001;
        }
        /// <summary>
        /// Steps period up to targetPeriod, recursing once per period and depreciating remaining by
        /// rate each step, then returns the last amount rounded. Once exactly two periods are left,
        /// half the remainder is taken and rate becomes 1, so the next step takes the rest.
        /// Remaining 812 at rate 0.375 for target 1 gives 304.5, returned as 305.
        /// </summary>
        private static double DegressiveDepreciation(double period, double depreciation, double rate, double remaining, double totalPeriods, double targetPeriod, double salvage)
        {
            double result;
            if (period > targetPeriod)
            {
                result = BondFunctions.RoundHalfAway(depreciation);
            }
            else
            {
                period += 1.0;
                double periodsLeft = totalPeriods - period;
                // NearlyEqual absorbs rounding in totalPeriods - period before testing for two
                // periods left.
                double amount = BondFunctions.NearlyEqual(periodsLeft, 2.0) ? (remaining * 0.5) : (remaining * rate);
                rate = BondFunctions.NearlyEqual(periodsLeft, 2.0) ? 1.0 : rate;
                // Once the remaining value is below salvage, remaining - salvage is negative, so
                // the amount becomes 0.
                if (remaining < salvage)
                {
                    depreciation = (remaining - salvage < 0.0) ? 0.0 : (remaining - salvage);
                }
                else
                {
                    depreciation = amount;
                }
                remaining -= depreciation;
                result = BondFunctions.DegressiveDepreciation(period, depreciation, rate, remaining, totalPeriods, targetPeriod, salvage);
            }
            return result;
        }
        /// <summary>
        /// Steps period up to targetPeriod, each step taking the fixed amount or whatever remains
        /// if less, and returns the amount of the target period. Annual 250 with 775 remaining
        /// gives 250, 250, 250, then 25, then 0.
        /// </summary>
        private static double LinearDepreciation(double period, double depreciation, double remaining, double targetPeriod)
        {
            double result;
            if (period > targetPeriod)
            {
                result = depreciation;
            }
            else
            {
                // Caps the step at the remaining amount, so the last partial period takes exactly
                // what is left and later ones take zero.
                depreciation = ((depreciation > remaining) ? remaining : depreciation);
                double left = remaining - depreciation;
                remaining = ((left < 0.0) ? 0.0 : left);
                result = BondFunctions.LinearDepreciation(period + 1.0, depreciation, remaining, targetPeriod);
            }
            return result;
        }
    }
}
