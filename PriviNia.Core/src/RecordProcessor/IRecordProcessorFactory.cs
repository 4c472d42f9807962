/*
 * For record type T, gives the table metadata provider, a record processor and a bulk record
 * inserter.
 */
namespace PriviNia.Core.RecordProcessor
{
    public interface IRecordProcessorFactory<T> where T : class
    {
        ITableMetadataProvider TableMetadataProvider { get; }

        IRecordProcessor GetRecordProcessor();

        IBulkRecordInserter GetBulkRecordInserter();
    }
}
