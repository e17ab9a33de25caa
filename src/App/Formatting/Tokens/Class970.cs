namespace App.Formatting.Tokens
{
	/// <summary>
	/// A shared string that carries a phonetic guide; it is never shared by text.
	/// </summary>
	internal class Class970 : TextValue
	{
		private Class967 phonetic;

		internal Class970(string text, Class967 phonetic) : base(text, 0)
		{
			this.phonetic = phonetic;
		}

		internal override bool IsDefault()
		{
			return false;
		}

		internal override bool IsAnchored()
		{
			return true;
		}

		internal Class967 method_9()
		{
			return this.phonetic;
		}
	}
}
