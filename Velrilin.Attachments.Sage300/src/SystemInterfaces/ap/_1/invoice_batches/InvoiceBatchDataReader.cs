/*
 * Reads invoice batches through the AP ODBC accessor and passes each one to the
 * Sage300DataReaderBase machinery as a JToken. It also supplies the JSON property names that
 * identify a batch.
 */
using Dapper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataAccess;
using System.Collections.Generic;
using System.Data.Odbc;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.invoice_batches
{
    public class InvoiceBatchDataReader : Sage300DataReaderBase
    {
        private readonly ISage300ApOdbcAccessor _sage300ApOdbcAccessor;

        public InvoiceBatchDataReader(ISage300ApOdbcAccessor sage300ApOdbcAccessor,
            Sage300SystemConfig systemConfig)
            : base(systemConfig)
        {
            _sage300ApOdbcAccessor = sage300ApOdbcAccessor;
        }

        /// <summary>
        /// These are JSON names, so they must match the keys of the tokens yielded below. A new
        /// array is built on each access.
        /// </summary>
        protected override IEnumerable<string> UniqueProperties => new[]
            {"Batch", "Application_of_Origin"};

        /// <summary>
        /// This is an iterator, so the accessor query runs on the first MoveNext, not when the
        /// method is called. JToken.FromObject applies each object's JsonProperty names to the
        /// keys.
        /// </summary>
        protected override IEnumerable<JToken> GetSage300Objects()
        {
            var invoiceBatchList = _sage300ApOdbcAccessor.GetInvoiceBatches();
            
            foreach (var invoiceBatch in invoiceBatchList)
            {
                yield return JToken.FromObject(invoiceBatch);
            }
        }


    }
}
