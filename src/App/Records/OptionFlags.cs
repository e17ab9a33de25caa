/*
 * Keeps ArchiveAttributes as bits in one uint; SetFlag only adds bits and never clears them.
 */
namespace App.Records
{
	internal class OptionFlags
	{
		private uint flags;

		internal bool HasFlag(ArchiveAttributes attribute)
		{
			return (this.flags & (uint)attribute) != 0;
		}

		internal void SetFlag(ArchiveAttributes attribute)
		{
			this.flags |= (uint)attribute;
		}
	}
}
