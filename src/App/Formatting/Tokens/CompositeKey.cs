/*
 * Holds a three-part 16-bit key; two keys are equal when they are the same object or Major, Minor
 * and Revision all match.
 */
namespace App.Formatting.Tokens
{
	internal class CompositeKey
	{
		internal ushort Major;

		internal ushort Minor;

		internal ushort Revision;

		internal CompositeKey(ushort major, ushort minor, ushort revision)
		{
			this.Major = major;
			this.Minor = minor;
			this.Revision = revision;
		}

		public bool Equals(CompositeKey other)
		{
			return object.ReferenceEquals(other, this) || (this.Major == other.Major && this.Minor == other.Minor && this.Revision == other.Revision);
		}
	}
}
