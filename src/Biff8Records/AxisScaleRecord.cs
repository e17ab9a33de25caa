/*
 * Builds an 18-byte record body for an axis's scale from an Aspose.Cells Axis: minimum and maximum
 * bounds, major and minor units with their time units, the base unit, the crossing value and a
 * flag byte at offset 16. The constructor sets byte 16 to 239. It then clears or sets single bits
 * of that byte as each axis check is tested, and writes the matching value into its two-byte slot.
 * ConvertAxisBound turns MinValue and MaxValue into numbers. When a time-scale axis is counted in
 * months or years, it passes them through ConvertDoubleToAxisValue or ConvertDateToAxisValue.
 */
using System;
using System.Text;
using Aspose.Cells;
using Aspose.Cells.Charts;
using App.CellTools;

namespace Biff8Records
{
    internal class AxisScaleRecord : RecordBase
    {
        internal AxisScaleRecord(Axis axis) : base()
        {
            base.method_2(4194);
            method_0(18);
            byte_0 = new byte[18];
            // The unit slots at offsets 4 and 8 hold 1 unless they are overwritten below. Byte 16
            // starts at 239, which has every bit set except bit 4.
            byte_0[4] = 1;
            byte_0[8] = 1;
            byte_0[16] = 239;

            // Date1904 chooses the date base, 1900 or 1904, for every date-to-number conversion
            // below.
            bool date1904 = axis.Chart.method_17().Workbook.Settings.Date1904;
            bool convertUnits = false;

            // A time-scale axis sets bit 4. When method_22 returns false, bit 5 is cleared, and
            // the bounds are later converted into base units unless the base unit is days. Byte 12
            // holds the base unit: 2 for years, 1 for months, and it stays 0 for days.
            if (axis.CategoryType == CategoryType.TimeScale)
            {
                byte_0[16] = (byte)(byte_0[16] | 16);
                if (axis.method_22() == false)
                {
                    byte_0[16] = (byte)(byte_0[16] & 223);
                    convertUnits = !(axis.BaseUnitScale == TimeUnit.Days);
                }
                switch (axis.BaseUnitScale)
                {
                    case TimeUnit.Years:
                        byte_0[12] = 2;
                        break;
                    case TimeUnit.Months:
                        byte_0[12] = 1;
                        break;
                    case TimeUnit.Days:
                        break;
                }
            }
            // Each block below clears one bit of byte 16 when its check returns false, then stores
            // its value as an unsigned 16-bit number in BitConverter byte order. The cast drops
            // fractions, so a MajorUnit of 2.7 is stored as 2.
            if (axis.method_7() == false)
            {
                byte_0[16] = (byte)(byte_0[16] & 251);
                // Byte 6 receives the major unit scale (2 years, 1 months, 0 days), but only for
                // time and automatic category types.
                if (axis.CategoryType == CategoryType.TimeScale || axis.CategoryType == CategoryType.AutomaticScale)
                {
                    switch (axis.MajorUnitScale)
                    {
                        case TimeUnit.Years:
                            byte_0[6] = 2;
                            break;
                        case TimeUnit.Months:
                            byte_0[6] = 1;
                            break;
                        case TimeUnit.Days:
                            break;
                    }
                }
                Array.Copy(BitConverter.GetBytes((ushort)axis.MajorUnit), 0, byte_0, 4, 2);
            }
            // Follows the same pattern as the major-unit block, using bit 3, scale byte 10 and the
            // value at offset 8.
            if (axis.method_9() == false)
            {
                byte_0[16] = (byte)(byte_0[16] & 247);
                if (axis.CategoryType == CategoryType.TimeScale || axis.CategoryType == CategoryType.AutomaticScale)
                {
                    switch (axis.MinorUnitScale)
                    {
                        case TimeUnit.Years:
                            byte_0[10] = 2;
                            break;
                        case TimeUnit.Months:
                            byte_0[10] = 1;
                            break;
                        case TimeUnit.Days:
                            break;
                    }
                }
                Array.Copy(BitConverter.GetBytes((ushort)axis.MinorUnit), 0, byte_0, 8, 2);
            }
            // A minimum bound clears bit 0 and is written at offset 0; a maximum bound clears bit
            // 1 and is written at offset 2. convertUnits decides whether a bound is first counted
            // in months or years, and it can only be true for time-scale axes.
            if (axis.method_3() == false)
            {
                byte_0[16] = (byte)(byte_0[16] & 254);
                double minValue = this.ConvertAxisBound(axis.MinValue, convertUnits, axis.BaseUnitScale, date1904);
                Array.Copy(BitConverter.GetBytes((ushort)minValue), 0, byte_0, 0, 2);
            }
            if (axis.method_6() == false)
            {
                byte_0[16] = (byte)(byte_0[16] & 253);
                double maxValue = this.ConvertAxisBound(axis.MaxValue, convertUnits, axis.BaseUnitScale, date1904);
                Array.Copy(BitConverter.GetBytes((ushort)maxValue), 0, byte_0, 2, 2);
            }
            // Bit 7 stays set only for AutomaticScale.
            if (axis.CategoryType != CategoryType.AutomaticScale)
            {
                byte_0[16] = (byte)(byte_0[16] & 127);
            }
            // A custom crossing clears bit 6 and stores CrossAt at offset 14. A true bool_4 then
            // sets bit 6 again, because that step runs afterwards.
            if (axis.CrossType == CrossType.Custom)
            {
                byte_0[16] = (byte)(byte_0[16] & 191);
                Array.Copy(BitConverter.GetBytes((ushort)axis.CrossAt), 0, byte_0, 14, 2);
            }
            if (axis.bool_4)
            {
                byte_0[16] = (byte)(byte_0[16] | 64);
            }
        }

        /// <summary>
        /// Accepts MinValue or MaxValue as a double or a DateTime; any other value fails the
        /// DateTime cast with an exception. Without conversion, a double passes through unchanged
        /// and a date becomes its serial number in the chosen base.
        /// </summary>
        internal double ConvertAxisBound(object value, bool convertUnits, TimeUnit unit, bool date1904)
        {
            double result = 0;
            if (convertUnits)
            {
                if (value is double)
                {
                    result = this.ConvertDoubleToAxisValue((double)value, unit, date1904);
                }
                else
                {
                    result = this.ConvertDateToAxisValue((DateTime)value, unit, date1904);
                }
            }
            else if (value is double)
            {
                result = (double)value;
            }
            else
            {
                result = CellsHelper.GetDoubleFromDateTime((DateTime)value, date1904);
            }
            return result;
        }

        /// <summary>
        /// Counts months or years from the start of the date base. With the 1900 base, a DateTime
        /// with Year 2021 and Month 3 gives (2021-1900)*12+3-1 = 1454 months, or 121 years. Days
        /// and any other unit fall back to the serial date number.
        /// </summary>
        internal double ConvertDateToAxisValue(DateTime date, TimeUnit unit, bool date1904)
        {
            switch (unit)
            {
                default:
                    return CellsHelper.GetDoubleFromDateTime(date, date1904);
                case TimeUnit.Months:
                    return (date.Year - ((date1904) ? 1904 : 1900)) * 12 + date.Month - 1;
                case TimeUnit.Years:
                    return date.Year - ((date1904) ? 1904 : 1900);
            }
        }

        /// <summary>
        /// Reads the double as a serial date in the same base and converts it to a DateTime, then
        /// applies the same month or year count as ConvertDateToAxisValue. For days and other units
        /// the value is returned unchanged.
        /// </summary>
        internal double ConvertDoubleToAxisValue(double value, TimeUnit unit, bool date1904)
        {
            switch (unit)
            {
                default:
                    return value;
                case TimeUnit.Months:
                    {
                        DateTime date = CellsHelper.GetDateTimeFromDouble(value, date1904);
                        return (date.Year - ((date1904) ? 1904 : 1900)) * 12 + date.Month - 1;
                    }
                case TimeUnit.Years:
                    return CellsHelper.GetDateTimeFromDouble(value, date1904).Year - ((date1904) ? 1904 : 1900);
            }
        }
    }
}
