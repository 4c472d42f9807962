/*
 * Reads invoice payment rows from the APM_MASTER__INVOICE_PAYMENT table through ISageData. The
 * rows are returned as JSON tokens keyed by Invoice, Vendor and Payment_ID.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using System.Collections.Generic;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.invoice_payments
{
    public class InvoicePaymentsDataReader : Sage300DataReaderBase
    {
        private readonly ISageData<_Models.InvoicePaymentsDto> _sageData;
        /// <summary>
        /// This is public and static so other code can refer to the same key columns.
        /// UniqueProperties returns this one shared array on every access, and the names match
        /// Payment's JSON keys.
        /// </summary>
        public static readonly string[] PRIMARY_KEY_COLUMNS = new[]
            {"Invoice", "Vendor", "Payment_ID"};

        public InvoicePaymentsDataReader(Sage300SystemConfig systemConfig,
            ISageData<_Models.InvoicePaymentsDto> sageData) : base(systemConfig)
        {
            _sageData = sageData;
        }

        protected override IEnumerable<string> UniqueProperties => PRIMARY_KEY_COLUMNS;

        /// <summary>
        /// Unlike the iterator readers, this returns the ISageData result directly, so when the
        /// read actually happens depends on ReadJObject.
        /// </summary>
        protected override IEnumerable<JToken> GetSage300Objects()
        {
            var sageDataReadParameters = new SageDataReadParameters
            {
                TableName = "APM_MASTER__INVOICE_PAYMENT",
                WhereClause = string.Empty
            };
            return _sageData.ReadJObject(sageDataReadParameters, true);
        }
    }
}
