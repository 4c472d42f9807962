/*
 * Reads the AR invoice rows from the Sage 100 Contractor database with Sql.ArInvoiceSql and
 * returns them as plain objects. The base class supplies the configuration, the delta filter and
 * the data object pointer, which is built from the "arinvoice" endpoint string.
 */
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Partners;
using PriviNia.Core.SystemInterface;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using Dapper.Contrib.Extensions;
using PriviNia.Partners.Sage100Contractor.CacheWriter.CacheDataModels;
using PriviNia.Partners.Sage100Contractor.Database.Models;

namespace PriviNia.Partners.Sage100Contractor.CacheWriter.CacheDataReader
{
    public class ArInvoiceCacheDataReader : Sage100CacheDataReader
    {
        public ArInvoiceCacheDataReader(Sage100ContractorCacheWriterConfig uploadConfig, IOrganizationContext organizationContext, ILogger logger)
            : base(uploadConfig, organizationContext, logger)
        {
        }

        /// <summary>
        /// There is no await, so the database query finishes synchronously before the already
        /// completed task is handed back.
        /// </summary>
        public override async Task<IEnumerable<object>> GetDataAsync(CancellationToken cancellationToken)
        {
            // ToList holds the rows in a list, so the lazy Cast below never goes back to the
            // database.
            List<CacheSageArInvoice> invoices = DoQuery<CacheSageArInvoice>(UploadConfig.Sage100ContractorDbConnectionString, Sql.ArInvoiceSql).ToList();
            return invoices.Cast<object>();
        }

        public override string DataObjectCacheEndpoint => "arinvoice";
    }
}
