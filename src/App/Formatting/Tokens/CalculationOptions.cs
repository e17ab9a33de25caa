using System;
using System.Collections;
using System.Globalization;

namespace App.Formatting.Tokens
{
	/// <summary>
	/// The culture and date system values are formatted and parsed under, with the parsed format
	/// codes kept for reuse.
	/// </summary>
	internal class CalculationOptions
	{
		private readonly CultureInfo culture;

		private readonly CultureFormatSettings settings;

		private readonly Hashtable formats = new Hashtable();

		private readonly FormatArgs formatArgs = new FormatArgs("########");

		private bool date1904;

		internal CalculationOptions(CultureInfo culture, bool date1904)
		{
			this.culture = culture;
			this.settings = new CultureFormatSettings(culture);
			this.date1904 = date1904;
		}

		internal CultureInfo CultureInfo
		{
			get
			{
				return this.culture;
			}
		}

		internal bool Date1904
		{
			get
			{
				return this.date1904;
			}
			set
			{
				this.date1904 = value;
			}
		}

		internal CultureFormatSettings GetCultureSettings()
		{
			return this.settings;
		}

		internal short GetLanguageId()
		{
			return (short)this.culture.LCID;
		}

		internal FormatArgs GetFormatArgs()
		{
			return this.formatArgs;
		}

		internal NumberParser GetNumberParser()
		{
			return new NumberParser(this.culture);
		}

		internal DateTimeParser GetDateTimeParser()
		{
			return new DateTimeParser(this.settings, this.culture, this.date1904);
		}

		/// <summary>
		/// The parsed form of an invariant format code; an empty or null code is General.
		/// </summary>
		internal INumberFormat GetNumberFormat(string code)
		{
			string key = code == null ? "" : code;
			INumberFormat format = (INumberFormat)this.formats[key];
			if (format == null)
			{
				format = FormatCodeUtil.Parse(key, this);
				this.formats[key] = format;
			}
			return format;
		}

		/// <summary>
		/// Formats value by code. With local set the code is written in the culture's separators
		/// and date letters and is translated first. A null value gives empty text.
		/// </summary>
		internal FormatResult Format(string code, object value, bool local)
		{
			if (local && code != null)
			{
				code = NameResolver.FormatWithCode(code, this, true);
			}
			INumberFormat format = this.GetNumberFormat(code);
			if (value == null)
			{
				return format.Format(this.formatArgs, TypeCode.String, "");
			}
			TypeCode typeCode = Type.GetTypeCode(value.GetType());
			switch (typeCode)
			{
				case TypeCode.Double:
				case TypeCode.String:
				case TypeCode.DateTime:
				case TypeCode.Boolean:
				case TypeCode.Int32:
					return format.Format(this.formatArgs, typeCode, value);
				case TypeCode.SByte:
				case TypeCode.Byte:
				case TypeCode.Int16:
				case TypeCode.UInt16:
				case TypeCode.UInt32:
				case TypeCode.Int64:
				case TypeCode.UInt64:
				case TypeCode.Single:
				case TypeCode.Decimal:
					return format.Format(this.formatArgs, TypeCode.Double, Convert.ToDouble(value, CultureInfo.InvariantCulture));
			}
			return format.Format(this.formatArgs, TypeCode.String, value.ToString());
		}

		/// <summary>
		/// Formats value by a built-in format number.
		/// </summary>
		internal FormatResult Format(int builtinIndex, object value)
		{
			return this.Format(FormatCodeUtil.GetBuiltinFormat(builtinIndex, this.settings), value, false);
		}
	}
}
