/*
 * Builds an 18-byte record body whose first byte is the given value and whose other 17 bytes stay
 * zero.
 */
namespace Biff8Records
{
	internal class SingleByteRecord : RecordBase
	{
        internal SingleByteRecord(byte value) : base()
        {
            base.SetCode(4125);
            this.SetLength(18);
            recordData = new byte[18];
            recordData[0] = value;
        }
	}
}
