/*
 * Node that keeps shape items in insertion order and passes itself to a visitor's collection
 * method.
 */
using System.Collections;

namespace App.Nodes
{
    internal class ShapeCollection2 : Node
    {
        private ArrayList items = new ArrayList();
        public ShapeCollection2()
        {
        }
        public void AddItem(ShapeItem item)
        {
            items.Add(item);
        }
        /// <summary>
        /// Returns the live list, so changes a caller makes show up here.
        /// </summary>
        public ArrayList GetItems()
        {
            return items;
        }
        public override void Visit(NodeVisitor strokeVisitor)
        {
            strokeVisitor.VisitShapeCollection(this);
        }
    }
}
