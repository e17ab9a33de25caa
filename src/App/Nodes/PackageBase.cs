/*
 * Shared base for package readers and writers. It holds the part currently being worked on, a
 * fixed root URI of "/", and the archive, which subclasses create. MakeRelativeUri rewrites an
 * absolute target path so that it is relative to a source path.
 */
using System;
using System.Text;
using App.Helpers;

namespace App.Nodes
{
    internal abstract class PackageBase
    {
        public PackagePart GetCurrentPart()
        {
            return currentPart;
        }

        public void SetCurrentPart(PackagePart part)
        {
            currentPart = part;
        }

        public PackUri GetRootUri()
        {
            return rootUri;
        }

        public static string MakeRelativeUri(string source, string target)
        {
            // Only paths that begin with '/' are rewritten; any other target is returned
            // unchanged.
            if (!target.StartsWith("/"))
            {
                return target;
            }
            // num ends at the last '/' that both share before the first differing character; num3
            // is the index just past it.
            int num = 0;
            int num2 = Math.Min(source.Length, target.Length);
            for (int i = 0; i < num2; i++)
            {
                if (source[i] == '/' && target[i] == '/')
                {
                    num = i;
                }
                if (source[i] != target[i])
                {
                    break;
                }
            }
            int num3 = num + 1;
            StringBuilder stringBuilder = new StringBuilder();
            // Each '/' left in the source after the shared prefix adds one "../". For example,
            // source "/a/b/c.xml" and target "/a/d/e.xml" give num3 = 3 and one '/' in "b/c.xml",
            // so the result is "../d/e.xml".
            for (int j = num3; j < source.Length; j++)
            {
                if (source[j] == '/')
                {
                    stringBuilder.Append("../");
                }
            }
            stringBuilder.Append(target, num3, target.Length - num3);
            return stringBuilder.ToString();
        }

        protected PackagePart currentPart;

        private readonly PackUri rootUri = new PackUri("/");

        protected PackageArchive archive;
    }
}
