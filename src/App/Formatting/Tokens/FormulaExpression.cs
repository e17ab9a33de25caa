namespace App.Formatting.Tokens
{
	/// <summary>
	/// A defined name of a linked workbook: its name, its flags, the sheet it is scoped to and
	/// its stored formula bytes (null when it has none).
	/// </summary>
	internal class FormulaExpression
	{
		private SheetData sheetData;

		private ushort flags;

		private int sheetIndex = -1;

		private byte[] data;

		internal string Name;

		internal FormulaExpression(SheetData sheetData)
		{
			this.sheetData = sheetData;
		}

		/// <summary>
		/// The sheet the name is scoped to; for an OLE link, the number of its storage.
		/// </summary>
		internal int GetSheetIndex()
		{
			return this.sheetIndex;
		}

		internal void SetSheetIndex(int index)
		{
			this.sheetIndex = index;
		}

		internal ushort GetFlags()
		{
			return this.flags;
		}

		internal void SetFlags(ushort flags)
		{
			this.flags = flags;
		}

		internal byte[] GetData()
		{
			return this.data;
		}

		internal void SetData(byte[] data)
		{
			this.data = data;
		}
	}
}
