using Aspose.Cells;

namespace App.Formatting.Tokens
{
	/// <summary>
	/// An error's code as cells and formula tokens store it, and its text (#DIV/0!, #N/A ...).
	/// </summary>
	internal class ErrorConverter
	{
		private static readonly string[] Names = new string[] { "#NULL!", "#DIV/0!", "#VALUE!", "#REF!", "#NAME?", "#NUM!", "#N/A" };

		private static readonly byte[] Codes = new byte[] { 0, 7, 15, 23, 29, 36, 42 };

		internal static byte ToErrorCode(ErrorType error)
		{
			switch (error)
			{
			case ErrorType.Null:
				return 0;
			case ErrorType.Div:
				return 7;
			case ErrorType.Ref:
				return 23;
			case ErrorType.Name:
				return 29;
			case ErrorType.Number:
				return 36;
			case ErrorType.NA:
				return 42;
			default:
				return 15;
			}
		}
		/// <summary>
		/// The error a stored code stands for; an unknown code is #VALUE!.
		/// </summary>
		internal static ErrorType FromCode(byte code)
		{
			switch (code)
			{
			case 0:
				return ErrorType.Null;
			case 7:
				return ErrorType.Div;
			case 23:
				return ErrorType.Ref;
			case 29:
				return ErrorType.Name;
			case 36:
				return ErrorType.Number;
			case 42:
				return ErrorType.NA;
			default:
				return ErrorType.Value;
			}
		}

		/// <summary>
		/// The error an error text (#DIV/0!, #N/A ...) names; isError is false for other text.
		/// </summary>
		internal static ErrorType ParseError(string text, out bool isError)
		{
			for (int i = 0; i < ErrorConverter.Names.Length; i++)
			{
				if (string.Equals(text, ErrorConverter.Names[i], System.StringComparison.OrdinalIgnoreCase))
				{
					isError = true;
					return FromCode(ErrorConverter.Codes[i]);
				}
			}
			isError = false;
			return ErrorType.Value;
		}

		/// <summary>
		/// True when text is an error's text.
		/// </summary>
		internal static bool IsErrorText(string text)
		{
			bool isError;
			ErrorConverter.ParseError(text, out isError);
			return isError;
		}

		/// <summary>
		/// The text of an error; Recursive, which has no text of its own, is #VALUE! as its code.
		/// </summary>
		internal static string ToErrorString(ErrorType error)
		{
			return ErrorConverter.Names[System.Array.IndexOf(ErrorConverter.Codes, ErrorConverter.ToErrorCode(error))];
		}
	}
}
