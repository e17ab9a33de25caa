using System.Collections;
using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// The what-if scenarios of a worksheet.
	/// </summary>
	[ComVisible(true)]
	public class ScenarioCollection : CollectionBase
	{
		internal int int_0;

		internal int int_1 = -1;

		internal ScenarioCollection()
		{
		}

		public Scenario this[int index]
		{
			get
			{
				return (Scenario)this.InnerList[index];
			}
		}
	}
}
