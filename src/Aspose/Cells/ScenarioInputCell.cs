using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// One input cell of a scenario and the value it is given.
	/// </summary>
	[ComVisible(true)]
	public class ScenarioInputCell
	{
		private int row;

		private int column;

		private string value;

		internal ScenarioInputCell(int row, int column, string value)
		{
			this.row = row;
			this.column = column;
			this.value = value;
		}

		public int Row
		{
			get
			{
				return this.row;
			}
		}

		public int Column
		{
			get
			{
				return this.column;
			}
		}

		public string Value
		{
			get
			{
				return this.value;
			}
		}
	}
}
