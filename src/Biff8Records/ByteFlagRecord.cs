/*
 * Builds a two-byte record body whose first byte is the given value and whose second byte stays
 * zero.
 */
namespace Biff8Records
{
	internal class ByteFlagRecord : RecordBase
	{
        internal ByteFlagRecord(byte value) : base()
        {
            base.SetCode(4129);
            this.SetLength(2);
            recordData = new byte[2];
            recordData[0] = value;
        }
	}
}
