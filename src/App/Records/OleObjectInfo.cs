/*
 * Holds an embedded OLE object with its label, link target, encoded key and tag.
 */
namespace App.Records
{
    using Aspose.Cells.Drawing;

    internal class OleObjectInfo
    {
        internal OleObject EmbeddedObject;
        internal string Label;
        internal string LinkTarget;
        internal string EncodedKey;
        internal string Tag;
    }
}
