using System;
using System.Runtime.InteropServices;

namespace Aspose.Cells.Drawing
{
    /// <summary>
    /// Picture Formatting Options
    /// </summary>
    [ComVisible(true)]
    public class PicFormatOption
    {
        private FillPictureType fillPictureType;
		private int leftUnits;
		private int topUnits;
		private int rightUnits;
		private int bottomUnits;
        internal ushort GetFlags()
        {
            return flags;
        }
        internal void SetFlags(ushort value)
        {
            flags = value;
        }
		/// <summary>
		/// Gets or sets the fill type for a picture object.
		/// </summary>
        public FillPictureType Type
        {
            get
            {
                return fillPictureType;
            }
            set
            {
                fillPictureType = value;
            }
        }
		/// <summary>
		/// Gets or sets the scaling factor of the picture object.
		/// If fill type is set to "Stretch" and "Scale" value is 0, then the picture should fill the entire shape.
		/// Using smaller or greater scales will cause the picture to shrink or grow within the shape.
		/// If fill type is set to "Tile" and "Scale" value is 0, then the picture should display at actual size.
		/// Using smaller or greater scales, will cause the picture to appear smaller or larger within the shape according to the set scale values.
		/// </summary>
		public double Scale
		{
			get
			{
                return scale;
			}
			set
			{
                scale = value;
			}
		}
        /// <summary>
        /// Gets and sets left float time [0,1).
        /// </summary>
        public double Left
        {
            get
            {
                return this.leftUnits / 1000.0;
            }
            set
            {
                // Edge offsets are kept as integer thousandths, rounded half up for non-negative
                // input: 0.2504 becomes 250, so Left then reads 0.25.
                leftUnits = (int)(value * 1000 + 0.5);
            }
        }
        /// <summary>
        /// Gets and sets top float time [0,1).
        /// </summary>
        public double Top
        {
            get
            {
                return this.topUnits / 1000.0;
            }
            set
            {
                topUnits = (int)(value * 1000 + 0.5);
            }
        }
        /// <summary>
        /// Gets and sets bottom float time [0,1).
        /// </summary>
        public double Bottom
        {
            get
            {
                return this.bottomUnits / 1000.0;
            }
            set
            {
               bottomUnits = (int)(value * 1000 + 0.5);
            }
        }
        /// <summary>
        /// Gets and sets right float time [0,1).
        /// </summary>
        public double Right
        {
            get
            {
                return this.rightUnits / 1000.0;
            }
            set
            {
               rightUnits = (int)(value * 1000 + 0.5);
            }
        }

        /// <summary>
        /// This value is carried by Copy and compared by ContentEquals like the other fields.
        /// </summary>
        internal ushort extraFlags = 0x13;
        internal bool IsFlagBit11Set()
        {
            return ((this.GetFlags() & 0x800) != 0);
        }
        internal void SetFlagBit11(bool value)
        {
            if (value)
            {
               SetFlags((ushort)(GetFlags() | 0x800));
            }
            else
            {
               // The mask clears only bit 11 (0x800) and keeps the other bits. The cast is needed
               // because ushort bitwise operators produce int.
               SetFlags((ushort)(GetFlags() & 0xf7ff));
            }
        }
        internal bool IsFlagBit10Set()
        {
            return ((this.GetFlags() & 0x400) != 0);
        }
        internal void SetFlagBit10(bool value)
        {
            if (value)
            {
               SetFlags((ushort)(GetFlags() | 0x400));
            }
            else
            {
               SetFlags((ushort)(GetFlags() & 0xfbff));
            }
        }
        internal bool IsFlagBit9Set()
        {
            return ((this.GetFlags() & 0x200) != 0);
        }
        internal void SetFlagBit9(bool value)
        {
            if (value)
            {
               SetFlags((ushort)(GetFlags() | 0x200));
            }
            else
            {
               SetFlags((ushort)(GetFlags() & 0xfdff));
            }
        }
        /// <summary>
        /// 0xe00 is 0x800 | 0x400 | 0x200, so bits 9, 10 and 11 all read as set on a new instance.
        /// </summary>
        private ushort flags = 0xe00;
        private double scale = 1.0;
        /// <summary>
        /// PicFormatOption
        /// </summary>
        public PicFormatOption()
        {
        }

        /// <summary>
        /// Copy must cover every field that ContentEquals compares, so a copy compares equal to its
        /// source.
        /// </summary>
        internal void Copy(PicFormatOption source)
        {
            this.flags = source.flags;
            this.fillPictureType = source.fillPictureType;
            this.scale = source.scale;
            this.extraFlags = source.extraFlags;
            this.leftUnits = source.leftUnits;
            this.topUnits = source.topUnits;
            this.bottomUnits = source.bottomUnits;
            this.rightUnits = source.rightUnits;
        }
        /// <summary>
        /// Scale is compared with exact double equality, so a NaN scale never matches, not even its
        /// own copy.
        /// </summary>
        internal bool ContentEquals(PicFormatOption other)
        {
            if (this.flags != other.flags)
                return false;
            if (this.fillPictureType != other.fillPictureType)
                return false;
            if (this.scale != other.scale)
                return false;
            if (this.extraFlags != other.extraFlags)
                return false;
            if (this.leftUnits != other.leftUnits)
                return false;
            if (this.topUnits != other.topUnits)
                return false;
            if (this.bottomUnits != other.bottomUnits)
                return false;
            if (this.rightUnits != other.rightUnits)
                return false;
            return true;
        }
        /// <summary>
        /// The raw unit accessors skip the rounding in Left/Top/Right/Bottom: SetLeftUnits(250) is
        /// the same as Left = 0.25.
        /// </summary>
        internal int GetLeftUnits()
        {
            return leftUnits;
        }
        internal void SetLeftUnits(int value)
        {
            leftUnits = value;
        }
        internal int GetTopUnits()
        {
            return topUnits;
        }
        internal void SetTopUnits(int value)
        {
            topUnits = value;
        }
        internal int GetRightUnits()
        {
            return rightUnits;
        }
        internal void SetRightUnits(int value)
        {
            rightUnits = value;
        }
        internal int GetBottomUnits()
        {
            return bottomUnits;
        }
        internal void SetBottomUnits(int value)
        {
            bottomUnits = value;
        }
    }
}
