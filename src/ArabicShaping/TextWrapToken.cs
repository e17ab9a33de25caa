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
				this.State.string_0 += text[i].ToString();
				// Width is checked only after '-' or ' '. When it exceeds float_2, that character
				// ends the line and a "\n" is prepended so the rest starts a new line.
				if ((text[i] == '-' || text[i] == ' ') && !(TextMeasure.MeasureText(this.State.string_0, this.State.font_0, this.State.double_0).Width <= this.State.float_2))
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
