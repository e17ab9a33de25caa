using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// Represents the parser that parses the cell value from a string to an object according to the customized format.
	/// </summary>
	[ComVisible(true)]
	public interface ICustomParser
	{
		/// <summary>
		/// Customized parse method.
		/// </summary>
		/// <param name="value"> A string that contains the value of the cell. </param>
		/// <returns>Returns the object after parsing.</returns>
		object ParseObject(string value);
		/// <summary>
		/// Returns the customized format code.
		/// </summary>
		/// <returns> Returns the customized format code. </returns>
		string GetFormat();
	}
}
