/*
 * Decides whether a shape needs transforming by checking, in order, for a non-identity matrix, a
 * clip transform, an explicit transform flag and a connector route.
 */
namespace App.Nodes
{
    internal class TransformChecker
    {
        internal static bool RequiresTransform(IShapeTransform shapeTransform)
        {
            if (HasNonIdentityMatrix(shapeTransform) ||
                HasClipTransform(shapeTransform) ||
                shapeTransform.HasExplicitTransform() ||
                HasConnectorRoute(shapeTransform))
                return true;
            // Reached only when every check is false; NoTransform returns false, so this path
            // yields false.
            return NoTransform(shapeTransform);
        }
        internal static bool HasConnectorRoute(IShapeTransform shapeTransform)
        {
            // Only connector shapes with a non-null route count; any other shape type gives false.
            return shapeTransform is ConnectorShape connector && connector.GetRoute() is not null;
        }
        internal static bool HasNonIdentityMatrix(IShapeTransform shapeTransform)
        {
            // A null matrix is treated as identity, so the method returns false.
            if (shapeTransform.GetMatrix() is not null)
                return !shapeTransform.GetMatrix().IsIdentity;
            return default;
        }
        internal static bool HasClipTransform(IShapeTransform shapeTransform)
        {
            return shapeTransform.GetClipTransform() is not null;
        }
        internal static bool NoTransform(IShapeTransform shapeTransform)
        {
            return default;
        }
    }
}
