using System.Text;

namespace App.Formatting
{
	/// <summary>
	/// The pattern a number section's code is read into: '0', '#' and '?' digit placeholders, one
	/// '.' for the decimal point, "\x" for a literal character and "*x" for a fill character.
	/// </summary>
	internal class ParseOutput
	{
		private readonly StringBuilder pattern = new StringBuilder();

		private bool noSeparator = true;

		private int integerLength;

		internal StringBuilder GetPattern()
		{
			return this.pattern;
		}

		/// <summary>
		/// Records where the integer part ends: the whole pattern without a decimal point, else up
		/// to and with it.
		/// </summary>
		internal void SetIntegerPart(bool noSeparator, int integerLength)
		{
			this.noSeparator = noSeparator;
			this.integerLength = integerLength;
		}

		internal bool NoSeparator
		{
			get
			{
				return this.noSeparator;
			}
		}

		internal int IntegerLength
		{
			get
			{
				return this.integerLength;
			}
		}
	}
}
