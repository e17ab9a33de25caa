/*
 * Holds a document's raw bytes, title, location and one untyped extra object, without logic.
 */
namespace App.Records
{
    internal class DocumentRecord
    {
        public DocumentRecord()
        {
        }

        internal byte[] Content;

        internal string Title;

        internal string Location;

        internal object Tag;
    }
}
