/*
 * Holds a 2-byte record whose whole body is the index that SetIndex copies in.
 */
using System;
using System.Text;
namespace Biff8Records
{
	internal class SeriesIndexRecord : RecordBase
	{
		internal SeriesIndexRecord()
		{
			this.SetCode(4170); // type
			this.SetLength(2); //Length
			recordData = new byte[2];
		}
		internal void SetIndex(UInt16 index)
		{
			Array.Copy(BitConverter.GetBytes(index), this.recordData, 2);
		}
	}
}
