namespace App.Nodes
{
	/// <summary>
	/// Walks a page's nodes: a visit for each kind of node.
	/// </summary>
	internal abstract class NodeVisitor
	{
		internal abstract void VisitPolyline(PolylineShape polyline);

		internal abstract void VisitShapeCollection(ShapeCollection2 shapes);

		internal abstract void VisitText(TextElement text);

		internal abstract void VisitPicture(PictureDrawing picture);
	}
}
