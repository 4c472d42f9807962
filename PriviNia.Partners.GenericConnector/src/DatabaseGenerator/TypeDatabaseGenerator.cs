/*
 * Holds the table metadata provider it is constructed with and exposes it read-only; no generation
 * logic is defined in this class.
 */
using PriviNia.Core.RecordProcessor;

namespace PriviNia.Partners.GenericConnector.DatabaseGenerator
{
    /// <summary>
    /// Generates Database objects.
    /// </summary>
    public class TypeDatabaseGenerator
    {
        public ITableMetadataProvider TableMetadataProvider { get; }

        public TypeDatabaseGenerator(ITableMetadataProvider tableMetadataProvider)
        {
            TableMetadataProvider = tableMetadataProvider;
        }
    }
}
