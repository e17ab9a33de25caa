using System;
using System.Text;
using Aspose.Cells;

namespace App.Calculation
{
	/// <summary>
	/// CLEAN: text without its non-printable characters.
	/// </summary>
	internal class NumericTransformFunction
	{
		/// <summary>
		/// The value's text without the characters below 32; errors pass through.
		/// </summary>
		internal static object Calculate(object value)
		{
			object text = ValueConverter.GetStringValue(value);
			if (text is ErrorType)
			{
				return text;
			}
			StringBuilder builder = new StringBuilder();
			foreach (char c in (string)text)
			{
				if (c >= ' ')
				{
					builder.Append(c);
				}
			}
			return builder.ToString();
		}
	}
}
