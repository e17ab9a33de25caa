/*
 * Builds a 12-byte record body holding a rectangle: header bytes 83 and 8, two zero bytes, then x,
 * y, width and height.
 */
using System;
using System.Text;
using Aspose.Cells.Charts;
using HalfType = System.UInt16;

namespace Biff8Records
{
	internal class PlotAreaRecord : RecordBase
	{
        internal PlotAreaRecord() : base()
        {
            base.SetCode(2131);
        }

        /// <summary>
        /// Each value is cast to UInt16 through the HalfType alias, which keeps only its low 16
        /// bits, so -1 is stored as 65535.
        /// </summary>
        internal void WriteRect(int x, int y, int width, int height)
        {
            this.SetLength(12);
            this.recordData = new byte[(int)this.Length];
            this.recordData[0] = 83;
            this.recordData[1] = 8;
            Array.Copy(BitConverter.GetBytes((HalfType)x), 0, this.recordData, 4, 2);
            Array.Copy(BitConverter.GetBytes((HalfType)y), 0, this.recordData, 6, 2);
            Array.Copy(BitConverter.GetBytes((HalfType)width), 0, this.recordData, 8, 2);
            Array.Copy(BitConverter.GetBytes((HalfType)height), 0, this.recordData, 10, 2);
        }
	}
}
