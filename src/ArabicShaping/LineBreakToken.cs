namespace ArabicShaping
{
	internal class LineBreakToken : HeaderFooterCode
	{
		public LineBreakToken(HeaderFooterState state)
		{
			this.State = state;
		}

		/// <summary>
		/// Empty text yields Done. Otherwise nothing is consumed; the first character only picks
		/// the next handler.
		/// </summary>
		public override ParseResult Parse(ref string text)
		{
			if (text.Length == 0)
			{
				return ParseResult.Done;
			}
			if (text[0] == '&')
			{
				this.State.currentToken = this.State.specialCodeToken;
			}
			else if (text[0] == '\r' || text[0] == '\n')
			{
				this.State.currentToken = this.State.lineResetToken;
			}
			else
			{
				this.State.currentToken = this.State.textWrapToken;
			}
			return ParseResult.Continue;
		}
	}
}
