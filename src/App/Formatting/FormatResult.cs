using System.Text;

namespace App.Formatting
{
	/// <summary>
	/// The text a format gives for a value, its kind, and the place of a fill character ("*x" in
	/// the code) that repeats to fill a given width.
	/// </summary>
	internal class FormatResult
	{
		private TokenKind kind;

		private string text;

		private char fillChar;

		private int fillPosition = -1;

		private bool isError;

		internal void Reset()
		{
			this.isError = false;
			this.kind = TokenKind.Literal;
			this.text = null;
			this.fillPosition = -1;
		}

		internal void SetText(TokenKind kind, string text)
		{
			this.kind = kind;
			this.text = text;
		}

		/// <summary>
		/// The text for a value the format cannot show (a date out of range); IsError tells it.
		/// </summary>
		internal void SetError(TokenKind kind, string text)
		{
			this.SetText(kind, text);
			this.isError = true;
		}

		internal bool IsError()
		{
			return this.isError;
		}

		internal TokenKind GetKind()
		{
			return this.kind;
		}

		/// <summary>
		/// Replaces the text and keeps the kind.
		/// </summary>
		internal void ReplaceText(string text)
		{
			this.text = text;
		}

		internal void SetFill(char fill, int position)
		{
			this.fillChar = fill;
			this.fillPosition = position;
		}

		internal bool HasFill
		{
			get
			{
				return this.fillPosition >= 0;
			}
		}

		internal char FillChar
		{
			get
			{
				return this.fillChar;
			}
		}

		internal int FillPosition
		{
			get
			{
				return this.fillPosition;
			}
		}

		internal char[] Value
		{
			get
			{
				return this.text == null ? null : this.text.ToCharArray();
			}
		}

		internal string StringValue
		{
			get
			{
				return this.text == null ? "" : this.text;
			}
		}

		/// <summary>
		/// The text, with the fill character repeated at its place until the text is width
		/// characters long when fill is set. A width of 0 adds nothing.
		/// </summary>
		internal string GetFilledText(int width, bool fill)
		{
			string value = this.StringValue;
			if (!fill || this.fillPosition < 0 || value.Length >= width)
			{
				return value;
			}
			StringBuilder builder = new StringBuilder(value, width);
			builder.Insert(System.Math.Min(this.fillPosition, value.Length), new string(this.fillChar, width - value.Length));
			return builder.ToString();
		}
	}
}
