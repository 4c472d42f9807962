/*
 * Supplies accounts-payable invoices to the Sage300DataReaderBase pipeline by taking whatever
 * ISage300ApOdbcAccessor.GetInvoices returns and yielding each invoice as a JToken. Invoice and
 * Vendor serve as the identifying pair.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataAccess;
using Velrilin.SystemInterface.Sage300.ap.v1.data;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.invoices
{
    public class InvoiceDataReader : Sage300DataReaderBase
    {
        private readonly ISage300ApOdbcAccessor _sage300ApOdbcAccessor;

        public InvoiceDataReader(ISage300ApOdbcAccessor sage300ApOdbcAccessor, Sage300SystemConfig systemConfig) : base(systemConfig)
        {
            _sage300ApOdbcAccessor = sage300ApOdbcAccessor;
        }

        protected override IEnumerable<string> UniqueProperties
        {
            get { return new[] { "Invoice", "Vendor" }; }
        }

        /// <summary>
        /// As an iterator, GetInvoices is not called until enumeration begins, and it is called
        /// again on each new enumeration.
        /// </summary>
        protected override IEnumerable<JToken> GetSage300Objects()
        {
            IEnumerable<Invoice> invoices = _sage300ApOdbcAccessor.GetInvoices();

            foreach (var invoice in invoices)
            {
                // JToken.FromObject builds the token directly with the default serializer, so any
                // Json attributes on the Invoice type are honoured.
                yield return JToken.FromObject(invoice);
            }
        }
    }
}
