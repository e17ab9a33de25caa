/*
 * Percent-escapes a small fixed set of characters in text and turns %XX sequences back into
 * characters.
 */
namespace App.Web
{
  using System.Text;

  internal class UrlCodec
  {
    internal static string Encode(string text)
    {
      System.Text.StringBuilder builder = new System.Text.StringBuilder(text.Length);
      char[] chars = text.ToCharArray();
      for (int index = 0; index < chars.Length; index++)
      {
        // Only space, double quote and square brackets are escaped, as % plus two uppercase hex
        // digits, so a space becomes "%20". Every other character, '%' included, is copied as it
        // is.
        switch (chars[index])
        {
          case ' ':
          case '"':
          case '[':
          case ']':
            builder.Append('%');
            builder.Append(App.Helpers.NumberFormatter.IntToHex2Digits(chars[index]));
            break;
          default:
            builder.Append(chars[index]);
            break;
        }
      }
      return builder.ToString();
    }

    internal static string Decode(string text)
    {
      System.Text.StringBuilder builder = new System.Text.StringBuilder(text.Length);
      char[] chars = text.ToCharArray();
      int index = 0;
      while (index < chars.Length)
      {
        // An escape needs two characters after the '%'; a '%' closer to the end is copied
        // literally. The first digit's value is shifted left by four and added to the second, so
        // "%5B" gives 5 × 16 + 11 = 91, which is '['. Here index skips the two digits, and the
        // shared increment below moves past the '%'.
        if ((chars[index] == '%') && ((index + 2) < chars.Length))
        {
          int code = (Markup.HexDigits.GetDigitValue(chars[index + 1]) << 4) + Markup.HexDigits.GetDigitValue(chars[index + 2]);
          builder.Append((char)code);
          index += 2;
        }
        else
        {
          builder.Append(chars[index]);
        }
        index++;
      }
      return builder.ToString();
    }
  }
}
