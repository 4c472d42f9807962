/*
 * Reads the AP invoice rows from the Sage 100 Contractor database with Sql.ApInvoiceSql and
 * returns them as plain objects. The base class supplies the configuration, the delta filter and
 * the data object pointer, which is built from the "apinvoice" endpoint string.
 */
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Converters;
using System.Dynamic;
using PriviNia.Core.Exceptions;
using PriviNia.Partners.Sage100Contractor.CacheWriter.CacheDataModels;
using PriviNia.Partners.Sage100Contractor.Database.Models;
using System.Linq;

namespace PriviNia.Partners.Sage100Contractor.CacheWriter.CacheDataReader
{
    public class ApInvoiceCacheDataReader : Sage100CacheDataReader
    {
        public ApInvoiceCacheDataReader(Sage100ContractorCacheWriterConfig uploadConfig, IOrganizationContext organizationContext, ILogger logger)
            : base(uploadConfig, organizationContext, logger)
        {
        }

        /// <summary>
        /// The method has no await, so the query runs to completion on the calling thread before
        /// the task is returned.
        /// </summary>
        public override async Task<IEnumerable<object>> GetDataAsync(CancellationToken cancellationToken)
        {
            // ToList copies the rows into a list before the Cast wrapper is applied.
            List<CacheSageApInvoice> invoices = DoQuery<CacheSageApInvoice>(UploadConfig.Sage100ContractorDbConnectionString, Sql.ApInvoiceSql).ToList();
            return invoices.Cast<object>();
        }

        public override string DataObjectCacheEndpoint => "apinvoice";
    }
}
