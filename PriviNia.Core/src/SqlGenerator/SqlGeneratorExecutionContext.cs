/*
 * Holds the service id, organization id and sync options that SQL generation runs against, exposed
 * through ISqlGeneratorExecutionContext. The constructor is the only place they are set.
 */
using PriviNia.Core.ConfigModels.Synchronizer;

namespace PriviNia.Core.SqlGenerator
{

    public class SqlGeneratorExecutionContext : ISqlGeneratorExecutionContext
    {
        public int ServiceId { get; }
        public int OrganizationId { get; }
        public SyncOptions SyncOptions { get; }

        public SqlGeneratorExecutionContext(int serviceId, int organizationId, SyncOptions syncOptions)
        {
            ServiceId = serviceId;
            OrganizationId = organizationId;
            SyncOptions = syncOptions;
        }
    }
}
