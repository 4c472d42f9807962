/*
 * Reads check deduction rows from PRT_CURRENT__CHECK_DEDUCT as JSON objects for the base class. A
 * row is identified by employee, period end date, check sequence and deduction ID, and the same
 * four columns are passed as the sort fields.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models;
using System.Collections.Generic;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.pay_check_deductions
{
    public class PayCheckDeductionDataReader : Sage300DataReaderBase
    {
        private readonly ISageData<PayCheckDeduction> _sageData;

        public PayCheckDeductionDataReader(Sage300SystemConfig systemConfig,
                                           ISageData<PayCheckDeduction> sageData) : base(systemConfig)
        {
            _sageData = sageData;
        }

        /// <summary>
        /// A row is unique only by all four columns together, so one check can hold several
        /// deductions that differ in Deduction_ID.
        /// </summary>
        protected override IEnumerable<string> UniqueProperties => new[]
        {
            "Employee",
            "Period_End_Date",
            "Check_Sequence",
            "Deduction_ID",
        };

        protected override IEnumerable<JToken> GetSage300Objects()
        {
            return GetPayCheckDeductions();
        }

        IEnumerable<JObject> GetPayCheckDeductions(PayCheckDeduction payCheckDeduction = null)
        {
            // No where clause is set, so each call reads the whole table, sorted by the four key
            // columns.
            var readParameters = new SageDataReadParameters()
            {
                TableName = "PRT_CURRENT__CHECK_DEDUCT",
                OrderByFields = new HashSet<string>()
                {
                    "Employee",
                    "Period_End_Date",
                    "Check_Sequence",
                    "Deduction_ID",
                }
            };

            return _sageData.ReadJObject(readParameters);
        }
    }
}
