/*
 * Polyline node that stores its vertices as PointF entries and passes itself to the visitor's
 * polyline method.
 */
using System.Collections;
using System.Drawing;

namespace App.Nodes
{
    internal class PolylineShape : Node
    {
        private readonly ArrayList points = new ArrayList();
        public PolylineShape()
        {
        }
        public PolylineShape(float[] dataArray)
        {
            // The flat array is read as x,y pairs, and an odd trailing value is dropped; for
            // example, 5 values give 2 points.
            int count = dataArray.Length / 2;
            for (int i = 0; i < count; i++)
                points.Add(new PointF(dataArray[i * 2], dataArray[i * 2 + 1]));
        }
        public ArrayList Points
        {
            get => points;
        }
        public override void Visit(NodeVisitor strokeVisitor)
        {
            strokeVisitor.VisitPolyline(this);
        }
    }
}
