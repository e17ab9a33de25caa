using System.Collections.Generic;

namespace App.Formatting.Tokens
{
	/// <summary>
	/// The phonetic guide of a shared string: its runs, the font index they are shown in, their
	/// alignment and character kind.
	/// </summary>
	internal class PhoneticGuide
	{
		internal List<PhoneticRun> runs = new List<PhoneticRun>();

		internal int int_0;

		private PhoneticAlignment alignment = PhoneticAlignment.Left;

		private PhoneticCharacterType type = PhoneticCharacterType.FullwidthKatakana;

		internal PhoneticAlignment GetAlignment()
		{
			return this.alignment;
		}

		internal PhoneticCharacterType GetCharacterType()
		{
			return this.type;
		}
	}
}
