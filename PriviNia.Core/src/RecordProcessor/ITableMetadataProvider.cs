/*
 * Returns the table metadata for a given entity type.
 */
namespace PriviNia.Core.RecordProcessor
{
    public interface ITableMetadataProvider
    {
        ITableMetadata GetTableMetadata(System.Type type);
    }
}
