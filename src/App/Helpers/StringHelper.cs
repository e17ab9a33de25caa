namespace App.Helpers
{
	internal class StringHelper
	{
		public static bool EqualsIgnoreCase(string first, string second)
		{
			// The third argument makes the comparison case-insensitive; null sorts before any
			// string and equals only null.
			return string.Compare(first, second, true) == 0;
		}

		public static bool IsSameReference(string first, string second)
		{
			return object.ReferenceEquals(first, second);
		}

		private StringHelper()
		{
		}

		public static bool IsNullOrEmpty(string value)
		{
			return string.IsNullOrEmpty(value);
		}
	}
}
