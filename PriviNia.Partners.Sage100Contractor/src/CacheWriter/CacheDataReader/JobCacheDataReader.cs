/*
 * Reads job rows from the Sage 100 Contractor database with Sql.JobsSql and returns them as plain
 * objects. The base class supplies the configuration, the delta filter and the data object
 * pointer, which is built from the "jobbyid" endpoint string.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using PriviNia.Partners.Sage100Contractor.CacheWriter.CacheDataModels;
using PriviNia.Partners.Sage100Contractor.Database.Models;

namespace PriviNia.Partners.Sage100Contractor.CacheWriter.CacheDataReader
{
    public class JobCacheDataReader: Sage100CacheDataReader
    {
        public JobCacheDataReader(Sage100ContractorCacheWriterConfig uploadConfig, IOrganizationContext organizationContext, ILogger logger)
            : base(uploadConfig, organizationContext, logger)
        {
        }

        /// <summary>
        /// There is no await, so the query runs synchronously and the returned task is already
        /// complete.
        /// </summary>
        public override async Task<IEnumerable<object>> GetDataAsync(CancellationToken cancellationToken)
        {
            // The rows come back buffered by Dapper, so the lazy Cast below does not depend on the
            // connection that DoQuery has already closed.
            IEnumerable<CacheSageJob> update = DoQuery<CacheSageJob>(UploadConfig.Sage100ContractorDbConnectionString, Sql.JobsSql);
            return update.Cast<object>();
        }

        public override string DataObjectCacheEndpoint => "jobbyid";
    }


}
