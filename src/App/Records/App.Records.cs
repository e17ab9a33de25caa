/*
 * Declares the archive layer's callbacks and option sets. The delegates write, open or handle a
 * named entry stream, or map a local file name to a name inside the archive. The enums cover
 * modes, attributes, flags and status, and several repeat values, so distinct names can compare
 * equal.
 */
namespace App.Records {
    internal delegate void ArchiveEntryWriter(string entryName, System.IO.Stream stream);
    internal delegate System.IO.Stream ArchiveEntryReader(string entryName);
    /// <summary>
    /// Has the same signature as ArchiveEntryWriter but is a separate delegate type, so an instance
    /// of one cannot be assigned to the other without wrapping it.
    /// </summary>
    internal delegate void ArchiveEntryHandler(string entryName, System.IO.Stream stream);
    internal delegate ArchiveResult ArchiveFileMapper(string localFileName, string fileNameInArchive);
    internal enum ArchiveMode {
        Item0, Item1, Item2, Item3, Item4
    }
    internal enum ArchiveResult {
        /// <summary>
        /// Values repeat in pairs: Item0 and Item1 are 0, Item2 and Item3 are 1, Item8 and Item9
        /// are 6, and Item12 and Item13 are 9.
        /// </summary>
        Item0, Item1 = 0, Item2 = 1, Item3 = 1, Item4, Item5, Item6, Item7, Item8, Item9 = 6, Item10, Item11, Item12, Item13 = 9
    }
    internal enum CompressionLevel {
        Item0, Item1, Item2
    }
    internal enum EntryKind {
        Item0, Item1
    }
    internal enum ArchiveYear {
        Item0 = 1950, Item1, Item2
    }
    internal enum ArchiveOptionFlags : long {
        /// <summary>
        /// The long backing type is needed because members from Item9 (2147483648) upward exceed
        /// the int range. Every value is a single bit, so any of them can be ORed without overlap.
        /// </summary>
        Item0 = 1, Item1 = 64, Item2 = 128, Item3 = 33554432, Item4 = 67108864, Item5 = 134217728, Item6 = 268435456, Item7 = 536870912, Item8 = 1073741824, Item9 = 2147483648, Item10 = 4294967296, Item11 = 8589934592, Item12 = 17179869184, Item13 = 34359738368, Item14 = 68719476736, Item15 = 137438953472, Item16 = 274877906944, Item17 = 549755813888, Item18 = 1099511627776, Item19 = 2199023255552, Item20 = 4398046511104, Item21 = 8796093022208, Item22 = 17592186044416, Item23 = 35184372088832, Item24 = 140737488355328
    }
    internal enum ArchiveAttributes : uint {
        /// <summary>
        /// Item1 to Item16 are the single bits 1 to 32768, and Item0 at 65535 is their union.
        /// </summary>
        Item0 = 65535, Item1 = 1, Item2 = 2, Item3 = 4, Item4 = 8, Item5 = 16, Item6 = 32, Item7 = 64, Item8 = 128, Item9 = 256, Item10 = 512, Item11 = 1024, Item12 = 2048, Item13 = 4096, Item14 = 8192, Item15 = 16384, Item16 = 32768
    }
    internal enum ArchiveStatus {
        Item0, Item1, Item2, Item3, Item4
    }
    [System.Flags]
    internal enum EntryFlags {
    Flag0 = 1, Flag1 = 2, Flag2 = 4, Flag3 = 8, Flag4 = 16, Flag5 = 32
}
    internal enum ExtractMode {
        Item0, Item1, Item2 = 4
    }
    internal enum ExtractPolicy {
        Item0, Item1, Item2, Item3
    }
    internal enum OverwriteMode {
        Item0, Item1
    }
    [System.Flags]
    internal enum ArchiveFlags {
        /// <summary>
        /// Flag0 is 0, so HasFlag(Flag0) is true for any value and it cannot be tested as a bit.
        /// </summary>
        Flag0, Flag1, Flag2 = 2, Flag3 = 4, Flag4 = 8
    }
    internal enum PathMode {
        Item0, Item1 = 8
    }
    internal enum HeaderKind {
        Item0, Item1, Item2, Item3, Item4, Item5, Item6
    }
    internal enum StreamMode {
        Item0, Item1, Item2, Item3
    }
    internal enum ChecksumMode {
        /// <summary>
        /// Item0 and Item1 are both 0; TimestampMode below repeats the same layout.
        /// </summary>
        Item0, Item1 = 0, Item2 = 1, Item3 = 2
    }
    internal enum TimestampMode {
        Item0, Item1 = 0, Item2 = 1, Item3 = 2
    }
    internal enum ExtraFieldKind {
        Item0, Item1
    }
    internal enum EncryptionMode {
        Item0, Item1, Item2
    }
    internal enum DictionaryMode {
        Item0, Item1, Item2, Item3
    }
    internal enum MethodKind {
        Item0, Item1, Item2
    }
}
