using System;
using System.Text;

namespace App.Formatting
{
	/// <summary>
	/// Literal text of a date section that holds a padding ("_x", one space) or fill ("*x")
	/// marker, with quoted text and escapes.
	/// </summary>
	internal class LiteralToken : IFormatToken
	{
		private readonly string text;

		private readonly FormatResult formatResult = new FormatResult();

		internal LiteralToken(FormatContext context, string text)
		{
			this.text = text;
		}

		public TokenKind GetKind()
		{
			return TokenKind.Literal;
		}

		/// <summary>
		/// The text is the same for every value; the fill character, if any, is recorded in the
		/// result at its place.
		/// </summary>
		internal FormatResult Format(FormatArgs args, TypeCode typeCode, double value)
		{
			this.formatResult.Reset();
			StringBuilder builder = new StringBuilder(this.text.Length);
			for (int i = 0; i < this.text.Length; i++)
			{
				char c = this.text[i];
				switch (c)
				{
					case '_':
						i++;
						builder.Append(' ');
						break;
					case '*':
						i++;
						if (i < this.text.Length)
						{
							this.formatResult.SetFill(this.text[i], builder.Length);
						}
						break;
					case '\\':
						i++;
						if (i < this.text.Length)
						{
							builder.Append(this.text[i]);
						}
						break;
					case '"':
						i++;
						while (i < this.text.Length && this.text[i] != '"')
						{
							builder.Append(this.text[i]);
							i++;
						}
						break;
					default:
						builder.Append(c);
						break;
				}
			}
			this.formatResult.SetText(TokenKind.Literal, builder.ToString());
			return this.formatResult;
		}
	}
}
