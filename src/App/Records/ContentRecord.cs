/*
 * Holds a label, description, reference string and raw byte data.
 */
namespace App.Records
{
	internal class ContentRecord
	{
		public ContentRecord()
		{
		}

		internal string Label;

		internal string Description;

		internal string Reference;

		internal byte[] Data;
	}
}
