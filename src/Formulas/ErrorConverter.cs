using Aspose.Cells;

namespace Formulas
{
	/// <summary>
	/// An error's code as cells and formula tokens store it.
	/// </summary>
	internal class ErrorConverter
	{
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
	}
}
