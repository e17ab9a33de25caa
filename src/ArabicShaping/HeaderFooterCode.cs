using App.Helpers;

namespace ArabicShaping
{
	/// <summary>
	/// Parse consumes what it handles from text and sets State.currentToken.
	/// </summary>
	internal abstract class HeaderFooterCode
	{
		[Enabled(true)]
		public abstract ParseResult Parse(ref string text);

		public HeaderFooterState State;
	}
}
