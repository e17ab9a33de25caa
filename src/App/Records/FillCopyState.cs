/*
 * Carries a set of fill settings plus an optional FillStorage. CopyFrom rebuilds the storage from
 * another instance's storage when the options flag or the force argument allows it.
 */
namespace App.Records
{
    using Aspose.Cells;
    using System;

    internal class FillCopyState
    {
        /// <summary>
        /// Defaults to -1; every other field starts at its type's default value.
        /// </summary>
        internal int Index = -1;
        internal string presetName;
        internal string textureKey;
        internal string patternName;
        internal int Transparency;
        internal string description;
        internal string sourceName;
        internal bool isHidden;
        internal FillStorage storage;
        internal string label;
        internal string tag;
        internal bool isLocked;

        internal FillCopyState()
        {
        }

        internal FillCopyState(bool createStorage)
        {
            if (createStorage)
            {
                this.storage = new FillStorage();
            }
        }

        /// <summary>
        /// Only the storage is copied and the other fields keep their values. When the source has
        /// no storage, or neither bool_0 nor force is set, this instance's storage is left as it
        /// was.
        /// </summary>
        internal void CopyFrom(FillCopyState source, CopyOptions options, bool force)
        {
            if (options.bool_0 || force)
            {
                if (source.storage != null)
                {
                    this.storage = new FillStorage();
                    this.storage.method_4();
                    this.storage.class1690_0.class1691_0.string_3 = source.storage.method_5(FillPartKey.const_6);
                    this.storage.method_2(FillPartKey.const_6, false);
                    this.storage.class1690_0.class1691_0.string_0 = source.storage.method_5(FillPartKey.const_3);
                    this.storage.method_2(FillPartKey.const_3, false);
                    this.storage.class1690_0.string_1 = source.storage.method_5(FillPartKey.const_2);
                    this.storage.method_2(FillPartKey.const_2, false);
                }
            }
        }
    }
}
