/*
 * Opens a package archive over the stream in mode 2 and starts a fresh current part. Close2 closes
 * that part before it closes the archive.
 */
using System.IO;
using App.Helpers;

namespace App.Nodes
{
    internal class PackageWriter : PackageBase
    {
        public PackageWriter(Stream stream)
        {
            archive = new PackageArchive(stream);
            archive.SetMode(2);
            SetCurrentPart(new PackagePart(archive));
        }

        public void Close2()
        {
            GetCurrentPart().Close();
            archive.Close();
        }
    }
}
