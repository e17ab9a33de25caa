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

		/// <summary>
		/// Matches value against a pattern in which '*' stands for any run of characters, '?' for
		/// one character and '~' makes the next character literal. Returns 0 on a match and 1
		/// otherwise.
		/// </summary>
		public static int MatchWildcard(string pattern, string value, bool ignoreCase)
		{
			if (ignoreCase)
			{
				pattern = pattern.ToLowerInvariant();
				value = value.ToLowerInvariant();
			}
			// star and mark remember the last '*' and the value position it has taken up to, so a
			// failed match lets that '*' take one more character.
			int p = 0;
			int v = 0;
			int star = -1;
			int mark = 0;
			while (v < value.Length)
			{
				if (p < pattern.Length && pattern[p] == '*')
				{
					star = ++p;
					mark = v;
					continue;
				}
				if (p < pattern.Length)
				{
					bool escaped = pattern[p] == '~' && p + 1 < pattern.Length;
					char expected = escaped ? pattern[p + 1] : pattern[p];
					if ((!escaped && expected == '?') || expected == value[v])
					{
						p += escaped ? 2 : 1;
						v++;
						continue;
					}
				}
				if (star < 0)
				{
					return 1;
				}
				p = star;
				v = ++mark;
			}
			while (p < pattern.Length && pattern[p] == '*')
			{
				p++;
			}
			return p == pattern.Length ? 0 : 1;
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
