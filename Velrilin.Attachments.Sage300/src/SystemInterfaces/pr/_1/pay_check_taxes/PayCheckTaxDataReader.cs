/*
 * Reads check tax rows from PRT_CURRENT__CHECK_TAX as JSON objects for the base class. Each row is
 * keyed by employee, period end date, check sequence, tax level and tax ID.
 */
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Polly;
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models;
using System.Collections.Generic;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.pay_check_taxes
{
    public class PayCheckTaxDataReader : Sage300DataReaderBase
    {
        private readonly ISageData<PayCheckTax> _sageData;
        /// <summary>
        /// Tax_Level is part of the key, so the same Tax_ID can appear at more than one level on a
        /// single check.
        /// </summary>
        private readonly string[] PRIMARY_KEY_COLUMNS = { "Employee", "Period_End_Date", "Check_Sequence", "Tax_Level", "Tax_ID" };

        public PayCheckTaxDataReader(Sage300SystemConfig systemConfig,
                                     ISageData<PayCheckTax> sageData) : base(systemConfig)
        {
            _sageData = sageData;
        }

        protected override IEnumerable<string> UniqueProperties => PRIMARY_KEY_COLUMNS ;

        protected override IEnumerable<JToken> GetSage300Objects()
        {
            return GetPayCheckTaxes();
        }

        IEnumerable<JObject> GetPayCheckTaxes()
        {
            // Only the table name is set, so the read has no column filter, where clause or sort
            // fields.
            var readParameters = new SageDataReadParameters()
            {
                TableName = "PRT_CURRENT__CHECK_TAX"
            };

            return _sageData.ReadJObject(readParameters);
        }

    }
}
