/*
 * Reads vendor rows from the Sage 100 Contractor database with Sql.VendorSql for the cache writer.
 * The base class supplies the configuration, the delta filter and the data object pointer, which
 * is built from the "vendorbyid" endpoint string.
 */
using PriviNia.Core.SystemInterface;
using PriviNia.Partners.Sage100Contractor.CacheWriter.CacheDataModels;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Partners.Sage100Contractor.Database.Models;

namespace PriviNia.Partners.Sage100Contractor.CacheWriter.CacheDataReader
{
    public class VendorCacheDataReader: Sage100CacheDataReader
    {
        public VendorCacheDataReader(Sage100ContractorCacheWriterConfig uploadConfig, IOrganizationContext organizationContext, ILogger logger) 
            : base(uploadConfig, organizationContext, logger)
        {
        }

        public override async Task<IEnumerable<object>> GetDataAsync(CancellationToken cancellationToken)
        {
            // Dapper buffers the result by default, so all rows are in memory before DoQuery
            // disposes its connection.
            IEnumerable<CacheSageVendor> update = DoQuery<CacheSageVendor>(UploadConfig.Sage100ContractorDbConnectionString, Sql.VendorSql);
            // The typed sequence is returned without Cast, relying on IEnumerable covariance.
            return update;
        }

        public override string DataObjectCacheEndpoint => "vendorbyid";
    }
}
