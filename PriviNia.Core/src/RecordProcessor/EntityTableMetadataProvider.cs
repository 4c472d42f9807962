/*
 * Builds table metadata for a CLR type from a DbContext's entity map and labels it with the
 * database name of the context's connection.
 */
using EntityFramework.Metadata.Extensions;
using System.Data.Entity;

namespace PriviNia.Core.RecordProcessor
{
    public class EntityTableMetadataProvider : ITableMetadataProvider
    {
        public DbContext DbContext { get; }
        public EntityTableMetadataProvider(DbContext dbContext)
        {
            this.DbContext = dbContext ?? throw new System.ArgumentNullException(nameof(dbContext));
        }

        public ITableMetadata GetTableMetadata(System.Type type)
        {
            // Each call builds a new metadata object; nothing is cached between calls.
            return new EntityTableMetadata(DbContext.Db(type), DbContext.Database.Connection.Database);
        }
    }
}
