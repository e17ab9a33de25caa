namespace App.Formatting.Tokens
{
	/// <summary>
	/// A shared string that carries a phonetic guide; it is never shared by text.
	/// </summary>
	internal class PhoneticTextValue : TextValue
	{
		private PhoneticGuide phonetic;

		internal PhoneticTextValue(string text, PhoneticGuide phonetic) : base(text, 0)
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

		internal PhoneticGuide GetPhoneticGuide()
		{
			return this.phonetic;
		}
	}
}
