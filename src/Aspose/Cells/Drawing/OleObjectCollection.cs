/*
 * Mirrors the OLE objects held by a ShapeCollection: the public Add calls create each shape
 * through it, and Clear and RemoveAt remove each shape there before dropping the list entry.
 */
using System.Collections;

namespace Aspose.Cells.Drawing
{
    [System.Runtime.InteropServices.ComVisible(true)]
    public class OleObjectCollection : CollectionBase
    {
        internal OleObjectCollection(ShapeCollection shapeCollection) => shapes = shapeCollection;
        [System.Runtime.CompilerServices.SpecialName]
        internal bool AllOleObjectsMatch() { foreach (OleObject oleObject in this) if (!oleObject.IsLinkRefreshPending()) return false; return true; }
        /// <summary>
        /// Returns Count - 1, which is the new object's index only if AddOleObject appended it here
        /// through the internal Add.
        /// </summary>
        public int Add(int upperLeftRow, int upperLeftColumn, int height, int width, byte[] imageData) { shapes.AddOleObject(upperLeftRow, 0, upperLeftColumn, 0, height, width, imageData); return Count - 1; }
        public int Add(int upperLeftRow, int upperLeftColumn, int height, int width, byte[] imageData, string linkedFile) { OleObject oleObject = shapes.AddOleObject(upperLeftRow, 0, upperLeftColumn, 0, height, width, imageData); oleObject.IsLink = true; oleObject.ObjectSourceFullName = linkedFile; oleObject.SetLinkPreserved(true); return Count - 1; }
        public OleObject this[int  index] { get => (OleObject)InnerList[index]; }
        /// <summary>
        /// Each object is first passed to shapes.RemoveShape by index, and only then is the inner
        /// list emptied, so the loop sees a stable Count.
        /// </summary>
        public void Clear() { for (var i = 0; i < Count; i++) shapes.RemoveShape(this[i]);  InnerList.Clear(); }
        /// <summary>
        /// The object is read by index before its list entry is removed, so RemoveShape still
        /// receives it.
        /// </summary>
        public void RemoveAt(int  index) { shapes.RemoveShape(this[index]); InnerList.RemoveAt(index); }
        /// <summary>
        /// Changes only the list and leaves the shapes untouched.
        /// </summary>
        internal void Add(OleObject oleObject) => InnerList.Add(oleObject);
        internal void Remove(OleObject oleObject) => InnerList.Remove(oleObject);
        private ShapeCollection shapes;
    }
}
