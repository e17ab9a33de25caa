/*
 * Builds Hashtable instances whose string keys are matched without regard to case, using
 * CollectionsUtil.
 */
using System.Collections;
using System.Collections.Specialized;

namespace App.Helpers
{
    internal class HashtableFactory
    {
        internal static Hashtable CreateCaseInsensitiveTable()
        {
            return CollectionsUtil.CreateCaseInsensitiveHashtable();
        }
    }
}
