using System.Collections;
using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// A data validation: the areas it covers, its kind and operator, its formulas as tokens and
	/// its messages.
	/// </summary>
	[ComVisible(true)]
	public class Validation
	{
		/// <summary>
		/// Kind (0 any value .. 7 custom), error style (0 stop, 1 warning, 2 information) and
		/// operator (0 between .. 7 less or equal), as the file numbers them.
		/// </summary>
		internal int validationType;

		internal int errorStyle;

		internal int operatorType;

		internal bool bool_0 = true;

		internal bool bool_1;

		internal bool bool_2 = true;

		internal bool bool_3 = true;

		internal string string_0;

		internal string string_1;

		internal string string_2;

		internal string string_3;

		internal byte[] formula1Tokens;

		internal byte[] formula2Tokens;

		internal ArrayList areas = new ArrayList();

		internal Validation()
		{
		}
	}
}
