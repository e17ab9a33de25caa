/*
 * Declares a record that only sets code 161 and assigns no body bytes.
 */
namespace Biff8Records
{
	internal class PrintSettingsRecord : RecordBase
	{
		internal PrintSettingsRecord()
		{
			base.SetCode(161);
		}
	}
}
