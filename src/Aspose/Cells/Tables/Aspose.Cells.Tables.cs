/*
 * Declares the public, COM-visible enums for table style elements and totals-row calculations.
 * Both set every value explicitly, so the order in which members are listed has no effect on their
 * numbers.
 */
namespace Aspose.Cells.Tables {
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum TableStyleElementType {
        /// <summary>
        /// The members cover each value from 0 (WholeTable) to 29 (GrandTotalRow) exactly once, so
        /// no two names alias.
        /// </summary>
        BlankRow = 18,
        FirstColumn = 8,
        FirstColumnStripe = 3,
        FirstColumnSubheading = 22,
        FirstHeaderCell = 11,
        FirstRowStripe = 5,
        FirstRowSubheading = 25,
        FirstSubtotalColumn = 15,
        FirstSubtotalRow = 19,
        GrandTotalColumn = 28,
        GrandTotalRow = 29,
        FirstTotalCell = 13,
        HeaderRow = 9,
        LastColumn = 7,
        LastHeaderCell = 12,
        LastTotalCell = 14,
        PageFieldLabels = 1,
        PageFieldValues = 2,
        SecondColumnStripe = 4,
        SecondColumnSubheading = 23,
        SecondRowStripe = 6,
        SecondRowSubheading = 26,
        SecondSubtotalColumn = 16,
        SecondSubtotalRow = 20,
        ThirdColumnSubheading = 24,
        ThirdRowSubheading = 27,
        ThirdSubtotalColumn = 17,
        ThirdSubtotalRow = 21,
        TotalRow = 10,
        WholeTable = 0
    }
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum TotalsCalculation {
        /// <summary>
        /// The values run from None at 0 through Average 1, Count 2, CountNums 3, Max 4, Min 5, Sum
        /// 6, StdDev 7 and Var 8 to Custom at 9.
        /// </summary>
        Sum = 6, Count = 2, Average = 1, Max = 4, Min = 5, Var = 8, CountNums = 3, StdDev = 7, None = 0, Custom = 9
    }
}
