/*
 * Reads the job client rows from the Sage 100 Contractor database with Sql.JobsClientSql and
 * returns them as plain objects. The base class supplies the configuration, the delta filter and
 * the data object pointer, which is built from the "clientbyid" endpoint string.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using PriviNia.Partners.Sage100Contractor.CacheWriter;
using PriviNia.Partners.Sage100Contractor.CacheWriter.CacheDataModels;
using PriviNia.Partners.Sage100Contractor.Database.Models;

namespace PriviNia.Partners.Sage100Contractor.CacheWriter.CacheDataReader
{
    public class ClientCacheDataReader : Sage100CacheDataReader
    {
        public ClientCacheDataReader(Sage100ContractorCacheWriterConfig uploadConfig, IOrganizationContext organizationContext, ILogger logger)
            : base(uploadConfig, organizationContext, logger)
        {
        }

        public override async Task<IEnumerable<object>> GetDataAsync(CancellationToken cancellationToken)
        {
            // DoQuery disposes its connection before returning. This sequence is still usable
            // because Dapper's Query buffers every row by default.
            IEnumerable<CacheSageClient> update = DoQuery<CacheSageClient>(UploadConfig.Sage100ContractorDbConnectionString, Sql.JobsClientSql);
            return update.Cast<object>();
        }

        /// <summary>
        /// This string becomes the data object code in the pointer from
        /// ProvideDataObjectPointerAsync.
        /// </summary>
        public override string DataObjectCacheEndpoint => "clientbyid";
    }
}
