namespace ArabicShaping
{
	/// <summary>
	/// Takes the codes SpecialCodeToken leaves: &L, &C and &R go to SectionBreakToken, &G (a
	/// picture, not drawn) is dropped, the rest are font codes for FontCodeToken.
	/// </summary>
	internal class SectionCodeToken : HeaderFooterCode
	{
		public SectionCodeToken(HeaderFooterState state)
		{
			this.State = state;
		}

		public override ParseResult Parse(ref string text)
		{
			// The text so far keeps the font it was written in.
			if (this.State.pendingText.Length != 0)
			{
				this.State.EndRun();
			}
			switch (text[1])
			{
			case 'L':
				this.State.section = 0;
				this.State.currentToken = this.State.sectionBreakToken;
				break;
			case 'C':
				this.State.section = 1;
				this.State.currentToken = this.State.sectionBreakToken;
				break;
			case 'R':
				this.State.section = 2;
				this.State.currentToken = this.State.sectionBreakToken;
				break;
			case 'G':
				text = text.Substring(2);
				this.State.currentToken = this.State.lineBreakToken;
				break;
			default:
				this.State.currentToken = this.State.fontCodeToken;
				break;
			}
			return ParseResult.Continue;
		}
	}
}
