using System.Collections;
using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// Represents the custom function plug-in interface. 
	/// You must implement this interface to use the Aspose.Cells to calculate some custom functions 
	/// which are not built in Aspose.Cells, such as web service functions.
	/// </summary>
	[ComVisible(true)]
	public interface ICustomFunction
	{
		/// <summary>
		/// The method to calculate the custom function.
		/// </summary>
		/// <param name="functionName">The name of the custom function.</param>
		/// <param name="paramsList">The parameters of the custom function.</param>
		/// <param name="contextObjects">The context objects</param>
		/// <returns>Returns the value of the custom function.</returns>
		object CalculateCustomFunction(string functionName, ArrayList paramsList, ArrayList contextObjects);
	}

}
