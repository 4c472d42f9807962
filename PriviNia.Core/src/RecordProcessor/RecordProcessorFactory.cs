/*
 * Abstract factory that hands out record processors and bulk inserters. They all share one
 * organization context, one options object and one entity-based metadata provider built from the
 * given DbContext. The bulk inserter always targets the table mapped for the factory's type
 * parameter.
 */
using System.Data.Entity;

namespace PriviNia.Core.RecordProcessor
{
    public abstract class RecordProcessorFactory<T> : IRecordProcessorFactory<T>
        where T : class
    {
        private IOrganizationContext organizationContext;
        private readonly DbContext dbContext;
        private readonly IRecordProcessorOptions options;
        public ITableMetadataProvider TableMetadataProvider { get; }

        public RecordProcessorFactory(IOrganizationContext organizationContext, DbContext dbContext, IRecordProcessorOptions options)
        {
            this.organizationContext = organizationContext;
            this.dbContext = dbContext;
            // The provider is built once here, so every processor and inserter from this factory
            // reads metadata through the same DbContext.
            this.TableMetadataProvider = new EntityTableMetadataProvider(dbContext);
            this.options = options;
        }

        public IRecordProcessor GetRecordProcessor()
        {
            return new RecordProcessor(organizationContext, TableMetadataProvider, options);
        }

        public IBulkRecordInserter GetBulkRecordInserter()
        {
            // Metadata is fetched again on each call, so each inserter gets its own metadata
            // object.
            return new SqlBulkRecordInserter(TableMetadataProvider.GetTableMetadata(typeof(T)), organizationContext);
        }
    }
}
