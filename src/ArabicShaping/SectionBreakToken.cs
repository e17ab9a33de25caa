/*
 * Drops a two-character code, restores the default font through the shared state, and returns
 * control to the line-break handler.
 */
namespace ArabicShaping
{
	internal class SectionBreakToken : HeaderFooterCode
	{
		public SectionBreakToken(HeaderFooterState state)
		{
			this.State = state;
		}

		public override ParseResult Parse(ref string text)
		{
			text = text.Substring(2);
			this.State.ResetFont();
			this.State.currentToken = this.State.lineBreakToken;
			return ParseResult.Continue;
		}
	}
}
