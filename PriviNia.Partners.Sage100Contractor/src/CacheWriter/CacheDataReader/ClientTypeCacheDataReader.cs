/*
 * Reads client type rows with Sql.ClientTypeSql for the cache writer. Unlike most sibling readers,
 * it gives its endpoint property no value, so the pointer built from it carries a null code.
 */
using PriviNia.Core.SystemInterface;
using PriviNia.Partners.Sage100Contractor.CacheWriter.CacheDataModels;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using PriviNia.Core;

namespace PriviNia.Partners.Sage100Contractor.CacheWriter.CacheDataReader
{
    public class ClientTypeCacheDataReader : Sage100CacheDataReader
    {
        public ClientTypeCacheDataReader(Sage100ContractorCacheWriterConfig uploadConfig, IOrganizationContext organizationContext, ILogger logger) 
            : base(uploadConfig, organizationContext, logger)
        {
        }

        public override async Task<IEnumerable<object>> GetDataAsync(CancellationToken cancellationToken)
        {
            // Dapper buffers the rows by default, so they are all loaded before DoQuery disposes
            // its connection.
            IEnumerable<CacheSageClientType> update = DoQuery<CacheSageClientType>(UploadConfig.Sage100ContractorDbConnectionString, Sql.ClientTypeSql);
            // No Cast is applied here. The typed sequence is returned directly through IEnumerable
            // covariance.
            return update;
        }

        public override string DataObjectCacheEndpoint { get; }
    }
}
