/*
 * Keeps a 64-bit set of ArchiveOptionFlags bits next to a TextOptions holder and uses the bits to
 * decide which stored strings can be read. Callers turn bits on or off with EnableOption,
 * SetOption, ClearOptions and SetAllOptions, and test them with HasOption. GetText maps each
 * option to one string in Values or in the objects Values holds. It returns that string only while
 * the option's bit is clear, so setting a bit hides its text.
 */
namespace App.Records;

internal class OptionSet
{
	/// <summary>
	/// Holds the strings that GetText reads; the constructor creates it, and GetText returns null
	/// for every option if it is later set to null.
	/// </summary>
	internal TextOptions Values;

	/// <summary>
	/// Holds one bit, or one group of bits, per ArchiveOptionFlags value; it starts at zero, so
	/// every option begins clear.
	/// </summary>
	private long flags;

	internal OptionSet()
	{
		if (Values == null)
		{
			Values = new TextOptions();
		}
	}

	/// <summary>
	/// True when any bit of option is set in flags, so for an option with several bits one matching
	/// bit is enough. Example: flags 0b0110 and option 0b0010 give 0b0010, which is non-zero, so
	/// the result is true.
	/// </summary>
	internal bool HasOption(ArchiveOptionFlags option)
	{
		return (flags & (long)option) != 0;
	}

	internal void EnableOption(ArchiveOptionFlags option)
	{
		flags |= (long)option;
	}

	/// <summary>
	/// Changes only the bits of option and leaves all other bits as they were.
	/// </summary>
	internal void SetOption(ArchiveOptionFlags option, bool enabled)
	{
		if (enabled)
		{
			flags |= (long)option;
		}
		else
		{
			// Clearing uses the complement as a mask: flags 0b0111 with option 0b0010 becomes
			// 0b0101.
			flags &= ~(long)option;
		}
	}

	internal void ClearOptions()
	{
		flags = 0L;
	}

	internal void SetAllOptions()
	{
		// Sets the low 48 bits and clears the upper 16, so afterwards any option whose value lies
		// within those 48 bits tests as set.
		flags = 281474976710655L;
	}

	/// <summary>
	/// Returns null when the option's bit is set, when any object on the path to its string is
	/// null, or when the option is not one of the values listed below.
	/// </summary>
	internal string GetText(ArchiveOptionFlags option)
	{
		if (Values != null)
		{
			// Item1 and Item2 read directly from Values, and Item3 to Item7 read from
			// Values.class1691_0. Item8 to Item23 also need the class1689_0 held by class1691_0 to
			// be non-null.
			if (option == ArchiveOptionFlags.Item1)
			{
				if (!HasOption(ArchiveOptionFlags.Item1))
				{
					return Values.string_0;
				}
			}
			else if (option == ArchiveOptionFlags.Item2)
			{
				if (!HasOption(ArchiveOptionFlags.Item2))
				{
					return Values.string_1;
				}
			}
			else if (option == ArchiveOptionFlags.Item11)
			{
				if (Values.class1691_0 != null && Values.class1691_0.class1689_0 != null && !HasOption(ArchiveOptionFlags.Item11))
				{
					return Values.class1691_0.class1689_0.string_3;
				}
			}
			else if (option == ArchiveOptionFlags.Item20)
			{
				if (Values.class1691_0 != null && Values.class1691_0.class1689_0 != null && !HasOption(ArchiveOptionFlags.Item20))
				{
					return Values.class1691_0.class1689_0.string_12;
				}
			}
			else if (option == ArchiveOptionFlags.Item9)
			{
				if (Values.class1691_0 != null && Values.class1691_0.class1689_0 != null && !HasOption(ArchiveOptionFlags.Item9))
				{
					return Values.class1691_0.class1689_0.string_1;
				}
			}
			else if (option == ArchiveOptionFlags.Item10)
			{
				if (Values.class1691_0 != null && Values.class1691_0.class1689_0 != null && !HasOption(ArchiveOptionFlags.Item10))
				{
					return Values.class1691_0.class1689_0.string_2;
				}
			}
			else if (option == ArchiveOptionFlags.Item16)
			{
				if (Values.class1691_0 != null && Values.class1691_0.class1689_0 != null && !HasOption(ArchiveOptionFlags.Item16))
				{
					return Values.class1691_0.class1689_0.string_8;
				}
			}
			else if (option == ArchiveOptionFlags.Item23)
			{
				if (Values.class1691_0 != null && Values.class1691_0.class1689_0 != null && !HasOption(ArchiveOptionFlags.Item23))
				{
					return Values.class1691_0.class1689_0.string_15;
				}
			}
			else if (option == ArchiveOptionFlags.Item14)
			{
				if (Values.class1691_0 != null && Values.class1691_0.class1689_0 != null && !HasOption(ArchiveOptionFlags.Item14))
				{
					return Values.class1691_0.class1689_0.string_6;
				}
			}
			else if (option == ArchiveOptionFlags.Item21)
			{
				if (Values.class1691_0 != null && Values.class1691_0.class1689_0 != null && !HasOption(ArchiveOptionFlags.Item21))
				{
					return Values.class1691_0.class1689_0.string_13;
				}
			}
			else if (option == ArchiveOptionFlags.Item18)
			{
				if (Values.class1691_0 != null && Values.class1691_0.class1689_0 != null && !HasOption(ArchiveOptionFlags.Item18))
				{
					return Values.class1691_0.class1689_0.string_10;
				}
			}
			else if (option == ArchiveOptionFlags.Item12)
			{
				if (Values.class1691_0 != null && Values.class1691_0.class1689_0 != null && !HasOption(ArchiveOptionFlags.Item12))
				{
					return Values.class1691_0.class1689_0.string_4;
				}
			}
			else if (option == ArchiveOptionFlags.Item15)
			{
				if (Values.class1691_0 != null && Values.class1691_0.class1689_0 != null && !HasOption(ArchiveOptionFlags.Item15))
				{
					return Values.class1691_0.class1689_0.string_7;
				}
			}
			else if (option == ArchiveOptionFlags.Item17)
			{
				if (Values.class1691_0 != null && Values.class1691_0.class1689_0 != null && !HasOption(ArchiveOptionFlags.Item17))
				{
					return Values.class1691_0.class1689_0.string_9;
				}
			}
			else if (option == ArchiveOptionFlags.Item19)
			{
				if (Values.class1691_0 != null && Values.class1691_0.class1689_0 != null && !HasOption(ArchiveOptionFlags.Item19))
				{
					return Values.class1691_0.class1689_0.string_11;
				}
			}
			else if (option == ArchiveOptionFlags.Item13)
			{
				if (Values.class1691_0 != null && Values.class1691_0.class1689_0 != null && !HasOption(ArchiveOptionFlags.Item13))
				{
					return Values.class1691_0.class1689_0.string_5;
				}
			}
			else if (option == ArchiveOptionFlags.Item22)
			{
				if (Values.class1691_0 != null && Values.class1691_0.class1689_0 != null && !HasOption(ArchiveOptionFlags.Item22))
				{
					return Values.class1691_0.class1689_0.string_14;
				}
			}
			else if (option == ArchiveOptionFlags.Item8)
			{
				if (Values.class1691_0 != null && Values.class1691_0.class1689_0 != null && !HasOption(ArchiveOptionFlags.Item8))
				{
					return Values.class1691_0.class1689_0.string_0;
				}
			}
			else if (option == ArchiveOptionFlags.Item4)
			{
				if (Values.class1691_0 != null && !HasOption(ArchiveOptionFlags.Item4))
				{
					return Values.class1691_0.string_1;
				}
			}
			else if (option == ArchiveOptionFlags.Item5)
			{
				if (Values.class1691_0 != null && !HasOption(ArchiveOptionFlags.Item5))
				{
					return Values.class1691_0.string_2;
				}
			}
			else if (option == ArchiveOptionFlags.Item7)
			{
				if (Values.class1691_0 != null && !HasOption(ArchiveOptionFlags.Item7))
				{
					return Values.class1691_0.string_4;
				}
			}
			else if (option == ArchiveOptionFlags.Item3)
			{
				if (Values.class1691_0 != null && !HasOption(ArchiveOptionFlags.Item3))
				{
					return Values.class1691_0.string_0;
				}
			}
			else
			{
				// Any option not matched above ends here with null, and so does Item6 when
				// class1691_0 is null or its bit is set.
				if (option != ArchiveOptionFlags.Item6)
				{
					return null;
				}
				if (Values.class1691_0 != null && !HasOption(ArchiveOptionFlags.Item6))
				{
					return Values.class1691_0.string_3;
				}
			}
		}
		return null;
	}
}
