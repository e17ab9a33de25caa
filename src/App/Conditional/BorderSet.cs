using Aspose.Cells;

namespace App.Conditional
{
	internal class BorderSet
	{
		/// <summary>
		/// All sides start null and must be assigned before their fields are read.
		/// </summary>
		internal BorderSide Left;

		internal BorderSide Right;

		internal BorderSide Top;

		internal BorderSide Bottom;

		internal BorderSide Diagonal;

		internal bool DiagonalDown;

		internal bool DiagonalUp;
	}
}
