using Aspose.Cells.ExternalConnections;

namespace ExternalConnectionVariants;

/// <summary>
/// A connection whose element holds none of the known property children; it keeps only the
/// shared settings.
/// </summary>
internal class GenericConnection : ExternalConnection
{
}
