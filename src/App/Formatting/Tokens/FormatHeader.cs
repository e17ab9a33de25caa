/*
 * Holds a small header record (a flag word, two optional trailing bytes and a size) and converts
 * it to and from bytes. ReadHeader takes each field at an offset 4 lower than where ToBytes writes
 * it, so it expects a buffer that starts at the fifth byte of ToBytes' output. Copy duplicates all
 * four fields, and Flag2 and Flag4 each set or clear one bit of Flags.
 */
namespace App.Formatting.Tokens
{
  using System;

  internal class FormatHeader
  {
    internal Int32 Flags;
    internal Byte FirstTrailer = 30;
    internal Byte SecondTrailer;
    /// <summary>
    /// Size decides which trailer bytes exist: above 20 includes FirstTrailer, and above 21 also
    /// includes SecondTrailer.
    /// </summary>
    internal Int32 Size = 21;

    internal void Copy(FormatHeader source)
    {
      this.Flags = source.Flags;
      this.FirstTrailer = source.FirstTrailer;
      this.SecondTrailer = source.SecondTrailer;
      this.Size = source.Size;
    }

    internal void ReadHeader(Byte[] data)
    {
      this.Size = data[12];
      this.Flags = BitConverter.ToInt32(data, 16);
      if ((this.Size > 20))
      {
        this.FirstTrailer = data[20];
      }
      if ((this.Size > 21))
      {
        this.SecondTrailer = data[21];
      }
    }

    internal Byte[] ToBytes()
    {
      // Output is Size + 4 bytes, so placing Flags at bytes 20–23 needs Size of at least 20, and
      // Size must fit in the one byte it is stored in. With the default of 21, the array is 25
      // bytes, FirstTrailer lands at byte 24 and SecondTrailer is left out.
      Byte[] byteArray = new byte[(this.Size + 4)];
      byteArray[0] = 99;
      byteArray[1] = 8;
      byteArray[2] = ((byte)this.Size);
      Int32 offset = 4;
      byteArray[4] = 99;
      byteArray[5] = 8;
      byteArray[16] = ((byte)this.Size);
      Array.Copy(BitConverter.GetBytes(this.Flags), 0, byteArray, 20, 4);
      if ((this.Size > 20))
      {
        byteArray[(offset + 20)] = this.FirstTrailer;
      }
      if ((this.Size > 21))
      {
        byteArray[(offset + 21)] = this.SecondTrailer;
      }
      return byteArray;
    }

    internal Boolean Flag2
    {
      get
      {
        return ((this.Flags & 2) != 0);
      }
      set
      {
        if (value)
        {
          this.Flags |= 2;
          return;
        }
        // -3 has every bit set except bit 2, so only that flag is cleared; -5 below does the same
        // for bit 4.
        this.Flags &= -3;
      }
    }

    internal Boolean Flag4
    {
      get
      {
        return ((this.Flags & 4) != 0);
      }
      set
      {
        if (value)
        {
          this.Flags |= 4;
          return;
        }
        this.Flags &= -5;
      }
    }
  }
}
