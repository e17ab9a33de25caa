using System;

namespace App.Formatting
{
	/// <summary>
	/// A date token that shows one value part between a literal prefix and suffix.
	/// </summary>
	internal abstract class FormatPiece : FormatElement
	{
		private string prefix;

		private string suffix;

		internal FormatPiece(FormatContext context, string prefix, string suffix) : base(context, null)
		{
			this.prefix = prefix;
			this.suffix = suffix;
		}

		internal void SetPrefix(string prefix)
		{
			this.prefix = prefix;
		}

		internal void SetSuffix(string suffix)
		{
			this.suffix = suffix;
		}

		internal override FormatResult Format(FormatArgs args, DateTime value, double number, bool round)
		{
			this.formatResult.Reset();
			this.formatResult.SetText(TokenKind.Date, this.prefix + this.FormatPart(value, number) + this.suffix);
			return this.formatResult;
		}

		protected abstract string FormatPart(DateTime value, double number);
	}
}
