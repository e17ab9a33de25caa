using System.Collections;
using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// A named set of values for input cells.
	/// </summary>
	[ComVisible(true)]
	public class Scenario
	{
		private string name;

		private string comment;

		private string user;

		internal bool bool_0;

		internal bool bool_1;

		private ArrayList inputCells = new ArrayList();

		internal Scenario(string name, string comment, string user)
		{
			this.name = name;
			this.comment = comment;
			this.user = user;
		}

		public string Name
		{
			get
			{
				return this.name;
			}
		}

		public string Comment
		{
			get
			{
				return this.comment;
			}
		}

		public string User
		{
			get
			{
				return this.user;
			}
		}

		/// <summary>
		/// The input cells (ScenarioInputCell) with the values the scenario gives them.
		/// </summary>
		public IList InputCells
		{
			get
			{
				return this.inputCells;
			}
		}
	}
}
