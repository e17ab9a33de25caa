namespace App.Formatting
{
	/// <summary>
	/// What a number section's code asks for: decimals, the scale from percent signs and trailing
	/// commas, thousands grouping, and where its decimal point stands in the parsed pattern.
	/// </summary>
	internal class NumberOptions
	{
		internal int Decimals;

		internal double Scale = 1.0;

		internal bool ThousandsSeparator;

		private int separatorPosition = -1;

		internal int GetDecimals()
		{
			return this.Decimals;
		}

		internal double GetScale()
		{
			return this.Scale;
		}

		internal bool HasThousandsSeparator()
		{
			return this.ThousandsSeparator;
		}

		/// <summary>
		/// The pattern index of the decimal point, or -1 before one is read.
		/// </summary>
		internal int GetSeparatorPosition()
		{
			return this.separatorPosition;
		}

		internal void SetSeparatorPosition(int position)
		{
			this.separatorPosition = position;
		}
	}
}
