/*
 * Builds a data-less record: code 10, length 0, no payload bytes.
 */
namespace Biff8Records
{
	internal class EmptyRecord : RecordBase
	{
		internal EmptyRecord()
		{
			this.SetCode(10);
			this.SetLength(0);
		}
	}
}
