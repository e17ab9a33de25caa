namespace ArabicShaping
{
	internal class LineResetToken : HeaderFooterCode
	{
		public LineResetToken(HeaderFooterState state)
		{
			this.State = state;
		}

		public override ParseResult Parse(ref string text)
		{
			// Removes one line-break character. If that ends the text, pendingText is cleared and
			// EndRun runs again.
			text = text.Substring(1);
			this.State.EndRun();
			this.State.StartLine();
			if (text.Length < 1)
			{
				this.State.pendingText = "";
				this.State.EndRun();
			}
			this.State.currentToken = this.State.lineBreakToken;
			return ParseResult.Continue;
		}
	}
}
