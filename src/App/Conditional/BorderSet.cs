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

		/// <summary>
		/// A side by BorderType, as the DXF writer (StyleRecord) asks for it; both diagonals are
		/// the one Diagonal side.
		/// </summary>
		internal BorderSide this[BorderType type]
		{
			get
			{
				switch (type)
				{
				case BorderType.TopBorder:
					return this.Top;
				case BorderType.BottomBorder:
					return this.Bottom;
				case BorderType.LeftBorder:
					return this.Left;
				case BorderType.RightBorder:
					return this.Right;
				default:
					return this.Diagonal;
				}
			}
		}
	}
}
