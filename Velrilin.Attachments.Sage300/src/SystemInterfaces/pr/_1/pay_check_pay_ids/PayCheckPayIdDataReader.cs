/*
 * Reads check pay rows from PRT_CURRENT__CHECK_PAY as JSON objects for the base class. Each row is
 * identified by employee, period end date, check sequence and pay ID.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models;
using System.Collections.Generic;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.pay_check_pay_ids
{
    public class PayCheckPayIdDataReader : Sage300DataReaderBase
    {
        private readonly ISageData<PayCheckPayId> _sageData;
        /// <summary>
        /// This key is used only as UniqueProperties. The read below passes no sort fields.
        /// </summary>
        private readonly string[] PRIMARY_KEY_COLUMNS = { "Employee", "Period_End_Date", "Check_Sequence", "Pay_ID" };

        public PayCheckPayIdDataReader(Sage300SystemConfig systemConfig,
                                       ISageData<PayCheckPayId> sageData) : base(systemConfig)
        {
            _sageData = sageData;
        }

        protected override IEnumerable<string> UniqueProperties => PRIMARY_KEY_COLUMNS;

        protected override IEnumerable<JToken> GetSage300Objects()
        {
            return GetCheckPays();
        }
        IEnumerable<JObject> GetCheckPays()
        {
            // Only the table name is set, so the read has no column filter, where clause or sort
            // fields.
            var readParameters = new SageDataReadParameters()
            {
                TableName = "PRT_CURRENT__CHECK_PAY"
            };

            return _sageData.ReadJObject(readParameters);
        }
    }
}
