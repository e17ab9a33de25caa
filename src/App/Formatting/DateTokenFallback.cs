using System;
using System.Text;

namespace App.Formatting
{
	/// <summary>
	/// Base of the number, text and conditional sections. The constructor hands the section's code
	/// to WriteChars to be parsed; a format then turns values into a shared result object. Also
	/// holds the helpers that copy format text past literals.
	/// </summary>
	internal abstract class DateTokenFallback : INumberFormat
	{
		protected FormatContext formatContext;

		protected FormatResult formatResult = new FormatResult();

		private FormatInfo info;

		internal DateTokenFallback(FormatContext context, string format)
		{
			this.formatContext = context;
			this.info = new FormatInfo(format);
			char[] chars = format.ToCharArray();
			this.WriteChars(chars, 0, chars.Length);
		}

		public FormatInfo GetInfo()
		{
			return this.info;
		}

		/// <summary>
		/// Parses the section's code from start up to end.
		/// </summary>
		protected abstract void WriteChars(char[] chars, int start, int length);

		/// <summary>
		/// The value as the section rounds it; unchanged here.
		/// </summary>
		internal virtual double ResolveValue(double value)
		{
			return value;
		}

		public abstract FormatResult Format(FormatArgs args, TypeCode typeCode, object value);

		public FormatResult Format(FormatArgs args, double value)
		{
			return this.Format(args, TypeCode.Double, value);
		}

		public abstract TokenKind GetKind();

		public abstract Aspose.Cells.NumberCategoryType NumberCategoryType { get; }

		/// <summary>
		/// The serial number of a date in the date system of the options.
		/// </summary>
		protected double ToDouble(DateTime dateTime)
		{
			return Aspose.Cells.CellsHelper.GetDoubleFromDateTime(dateTime, this.formatContext.GetSettings().Date1904);
		}

		/// <summary>
		/// Copies one unit of format text: a quoted run, a backslash escape, a bracket, or a single
		/// character. Returns the index after it.
		/// </summary>
		internal static int CopyLiteral(char[] format, int index, int end, StringBuilder output)
		{
			int next = SkipLiteral(format, index, end);
			output.Append(format, index, next - index);
			return next;
		}

		/// <summary>
		/// Replaces from with to wherever it stands outside quotes, escapes and brackets, and tells
		/// whether anything was replaced.
		/// </summary>
		internal static bool ReplaceOutsideLiterals(char[] chars, int start, int end, char from, char to)
		{
			bool changed = false;
			while (start < end)
			{
				if (chars[start] == from)
				{
					chars[start] = to;
					changed = true;
					start++;
				}
				else
				{
					start = SkipLiteral(chars, start, end);
				}
			}
			return changed;
		}

		private static int SkipLiteral(char[] format, int index, int end)
		{
			char close;
			switch (format[index])
			{
				case '"':
					close = '"';
					break;
				case '[':
					close = ']';
					break;
				case '\\':
					return Math.Min(index + 2, end);
				default:
					return index + 1;
			}
			int i = index + 1;
			while (i < end && format[i] != close)
			{
				i++;
			}
			return Math.Min(i + 1, end);
		}
	}
}
