namespace ArabicShaping
{
	internal class LineBreakToken : HeaderFooterCode
	{
		public LineBreakToken(HeaderFooterState state)
		{
			this.State = state;
		}

		/// <summary>
		/// Empty text yields const_1. Otherwise nothing is consumed; the first character only picks
		/// the next handler.
		/// </summary>
		public override ParseResult Parse(ref string text)
		{
			if (text.Length == 0)
			{
				return ParseResult.const_1;
			}
			if (text[0] == '&')
			{
				this.State.class1543_6 = this.State.class1543_5;
			}
			else if (text[0] == '\r' || text[0] == '\n')
			{
				this.State.class1543_6 = this.State.class1543_2;
			}
			else
			{
				this.State.class1543_6 = this.State.class1543_1;
			}
			return ParseResult.const_0;
		}
	}
}
