namespace ArabicShaping
{
	internal class TextWrapToken : HeaderFooterCode
	{
		public TextWrapToken(HeaderFooterState state)
		{
			this.State = state;
		}

		public override ParseResult Parse(ref string text)
		{
			// Characters are copied until '&' or a line break, which are left in text for the next
			// handler.
			for (int i = 0; i < text.Length; i++)
			{
				if (text[i] == '\r' || text[i] == '\n')
				{
					this.State.EndRun();
					this.State.currentToken = this.State.lineBreakToken;
					text = text.Substring(i);
					return ParseResult.Continue;
				}
				if (text[i] == '&')
				{
					this.State.EndRun();
					this.State.currentToken = this.State.lineBreakToken;
					text = text.Substring(i);
					return ParseResult.Continue;
				}
				this.State.pendingText += text[i].ToString();
				// Width is checked only after '-' or ' '. When it exceeds maxWidth, that character
				// ends the line and a "\n" is prepended so the rest starts a new line.
				if ((text[i] == '-' || text[i] == ' ') && !(TextMeasure.MeasureText(this.State.pendingText, this.State.currentFont, this.State.scale).Width <= this.State.maxWidth))
				{
					this.State.EndRun();
					this.State.currentToken = this.State.lineBreakToken;
					text = "\n" + text.Substring(i + 1);
					return ParseResult.Continue;
				}
			}
			this.State.EndRun();
			text = "";
			return ParseResult.Continue;
		}
	}
}
