/*
 * Internal subclass of DBConnection that adds no members or behavior of its own.
 */
using Aspose.Cells.ExternalConnections;

namespace ExternalConnectionVariants;

internal class DatabaseConnectionVariant : DBConnection
{
}
