namespace Biff8Records
{
	internal class EmptyRecord : RecordBase
	{
		internal EmptyRecord()
		{
			this.method_2(10);
			this.method_0(0);
		}
	}
}
