using System.Collections.Generic;

namespace App.Formatting.Tokens
{
	/// <summary>
	/// The phonetic guide of a shared string: its runs, the font index they are shown in, their
	/// alignment and character kind.
	/// </summary>
	internal class Class967
	{
		internal List<Class965> class966_0 = new List<Class965>();

		internal int int_0;

		private Enum49 alignment = Enum49.const_2;

		private Enum67 type = Enum67.const_0;

		internal Enum49 method_0()
		{
			return this.alignment;
		}

		internal Enum67 method_2()
		{
			return this.type;
		}
	}
}
