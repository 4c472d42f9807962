/*
 * Reads paycheck rows from PRT_CURRENT__CHECK as JSON objects for the base class. Employee, check
 * sequence and period end date together form the unique key.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models;
using System.Collections.Generic;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.pay_checks
{
    public class PayCheckDataReader : Sage300DataReaderBase
    {
        private readonly ISageData<PayCheck> _sageData;
        /// <summary>
        /// This key is used only as UniqueProperties. The read passes no sort fields, so the column
        /// order here has no effect on row order.
        /// </summary>
        private readonly string[] PRIMARY_KEY_COLUMNS = { "Employee", "Check_Sequence", "Period_End_Date" };

        public PayCheckDataReader(Sage300SystemConfig systemConfig,
                                  ISageData<PayCheck> sageData) : base(systemConfig)
        {
            _sageData = sageData;
        }

        protected override IEnumerable<string> UniqueProperties => PRIMARY_KEY_COLUMNS ;

        protected override IEnumerable<JToken> GetSage300Objects()
        {
            return GetPayChecks();
        }

        IEnumerable<JObject> GetPayChecks()
        {
            // Only the table name is set, so the read has no column filter, where clause or sort
            // fields.
            var readParameters = new SageDataReadParameters()
            {
                TableName = "PRT_CURRENT__CHECK"
            };

            return _sageData.ReadJObject(readParameters);
        }
    }
}
