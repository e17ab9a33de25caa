/*
 * Internal subclass of ExternalConnection that adds no members or behavior of its own.
 */
using Aspose.Cells.ExternalConnections;

namespace ExternalConnectionVariants;

internal class ExternalConnectionPlaceholder : ExternalConnection
{
}
