/*
 * Wraps number, date and hex conversions so that each one uses the invariant culture, giving the
 * same text under any machine locale. Most methods are a single ToString or Parse call with a
 * fixed format. Date and padded-integer output is delegated to NameResolver. The Append variants
 * write into a caller's StringBuilder instead of returning a new string.
 */
namespace App.Helpers
{
  using System;
  using System.Globalization;
  using System.Text;

  internal class NumberFormatter
  {
    /// <summary>
    /// Private, so no instances are created from outside the class.
    /// </summary>
    private NumberFormatter()
    {
    }

    public static string FormatDateTime(DateTime value)
    {
      System.Text.StringBuilder builder = new System.Text.StringBuilder(20);
      App.Formatting.Tokens.NameResolver.AppendIsoDateTime(value, builder);
      return builder.ToString();
    }

    public static void AppendDateTime(DateTime value, System.Text.StringBuilder builder)
    {
      App.Formatting.Tokens.NameResolver.AppendCompactDateTime(value, builder);
    }

    /// <summary>
    /// NumberStyles.Float accepts surrounding white space, a leading sign, a decimal point and an
    /// exponent, but no thousands separators.
    /// </summary>
    public static double ParseDouble(string text)
    {
      return double.Parse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// HexNumber takes bare hex digits with no 0x prefix or sign; "FF" gives 255 and "FFFFFFFF"
    /// gives -1.
    /// </summary>
    public static int ParseHexInt(string text)
    {
      return int.Parse(text, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture);
    }

    public static string ByteToString(byte value)
    {
      return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    public static string LongToString(long value)
    {
      return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    public static string IntToString(int value)
    {
      return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Gives up to 34 decimals, drops trailing zeros and a bare decimal point, and never uses an
    /// exponent: 2.50 gives "2.5" and 3.0 gives "3".
    /// </summary>
    public static string DoubleToString(double value)
    {
      return value.ToString("0.##################################", System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Negative values print as their 32-bit two's complement, so -1 gives "FFFFFFFF".
    /// </summary>
    public static string IntToHex(int value)
    {
      return value.ToString("X", System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// X2 sets a minimum width but does not cut longer values, so 0x1FF still gives "1FF".
    /// </summary>
    public static string IntToHex2Digits(int value)
    {
      return value.ToString("X2", System.Globalization.CultureInfo.InvariantCulture);
    }

    public static string IntToHex4Digits(int value)
    {
      return value.ToString("X4", System.Globalization.CultureInfo.InvariantCulture);
    }

    public static string IntToHex8Digits(int value)
    {
      return value.ToString("X8", System.Globalization.CultureInfo.InvariantCulture);
    }

    public static string IntToPaddedString(int value, int width)
    {
      // Capacity is the larger of width and 10.
      System.Text.StringBuilder builder = new System.Text.StringBuilder((width > 10) ? width : 10);
      App.Formatting.Tokens.NameResolver.AppendPadded(value, width, builder);
      return builder.ToString();
    }

    public static void AppendPaddedInt(int value, int width, System.Text.StringBuilder builder)
    {
      App.Formatting.Tokens.NameResolver.AppendPadded(value, width, builder);
    }

    public static string DoubleToFixedDecimals(double value, int decimals)
    {
      // Each '#' is optional, so trailing zeros are dropped rather than padded: 1.5 with 3
      // decimals gives "1.5". Cases 0–10 are the same patterns the default case would build, and a
      // negative count makes the string constructor throw.
      switch (decimals)
      {
        case 0:
          // With no digit placeholders after the point, the value is rounded to a whole number, so
          // 2.4 gives "2".
          return value.ToString("0.", System.Globalization.CultureInfo.InvariantCulture);

        case 1:
          return value.ToString("0.#", System.Globalization.CultureInfo.InvariantCulture);

        case 2:
          return value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);

        case 3:
          return value.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture);

        case 4:
          return value.ToString("0.####", System.Globalization.CultureInfo.InvariantCulture);

        case 5:
          return value.ToString("0.#####", System.Globalization.CultureInfo.InvariantCulture);

        case 6:
          return value.ToString("0.######", System.Globalization.CultureInfo.InvariantCulture);

        case 7:
          return value.ToString("0.#######", System.Globalization.CultureInfo.InvariantCulture);

        case 8:
          return value.ToString("0.########", System.Globalization.CultureInfo.InvariantCulture);

        case 9:
          return value.ToString("0.#########", System.Globalization.CultureInfo.InvariantCulture);

        case 10:
          return value.ToString("0.##########", System.Globalization.CultureInfo.InvariantCulture);

        default:
          return value.ToString("0." + new string('#', decimals), System.Globalization.CultureInfo.InvariantCulture);
      }
    }

    public static void AppendFixedDecimals(double value, int decimals, System.Text.StringBuilder builder)
    {
      builder.Append(App.Helpers.NumberFormatter.DoubleToFixedDecimals(value, decimals));
    }

    public static string DoubleToInvariantString(double value)
    {
      return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    public static string DoubleToRoundTripString(double value)
    {
      // Seventeen significant digits always parse back to the same double, so 0.1 gives
      // "0.10000000000000001".
      return value.ToString("G17", System.Globalization.CultureInfo.InvariantCulture);
    }

    public static string FormatDouble(double value, string format)
    {
      return value.ToString(format, System.Globalization.CultureInfo.InvariantCulture);
    }

    public static string DoubleToMaxNineDecimals(double value)
    {
      return value.ToString("0.#########", System.Globalization.CultureInfo.InvariantCulture);
    }

    public static string FloatToEightDecimals(float value)
    {
      // The float is widened to double first, so its binary value shows once enough places are
      // kept: 0.1f gives "0.1" here but "0.100000001" with nine decimals.
      return ((double)value).ToString("0.########", System.Globalization.CultureInfo.InvariantCulture);
    }

    public static string FloatToNineDecimals(float value)
    {
      return ((double)value).ToString("0.#########", System.Globalization.CultureInfo.InvariantCulture);
    }
  }
}
