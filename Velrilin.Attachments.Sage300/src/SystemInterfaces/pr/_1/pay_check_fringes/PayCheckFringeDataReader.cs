/*
 * Reads check fringe rows from PRT_CURRENT__CHECK_FRINGE as JSON objects for the base class. A
 * seven-column key both identifies each row and sets the sort order.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models;
using System.Collections.Generic;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.pay_check_fringes
{
    public class PayCheckFringeDataReader : Sage300DataReaderBase
    {
        private readonly ISageData<PayCheckFringe> _sageDataPayCheckFringe;
        /// <summary>
        /// Union ID, local and class are part of the key along with employee, period end date,
        /// check sequence and fringe ID. So the same fringe on one check can appear once for each
        /// union combination.
        /// </summary>
        private readonly string[] PRIMARY_KEY_COLUMNS = { "Employee", "Period_End_Date", "Check_Sequence", "Fringe_ID", "Union_ID", "Union_Local", "Union_Class" };

        public PayCheckFringeDataReader(Sage300SystemConfig systemConfig,
                                        ISageData<PayCheckFringe> sageDataPayCheckFringe) : base(systemConfig)
        {
            _sageDataPayCheckFringe = sageDataPayCheckFringe;
        }

        protected override IEnumerable<string> UniqueProperties => PRIMARY_KEY_COLUMNS;

        protected override IEnumerable<JToken> GetSage300Objects()
        {
            return GetPayCheckFringes();
        }

        IEnumerable<JObject> GetPayCheckFringes()
        {
            // Only the table name and the sort fields are set, so every row and column is read.
            var readParameters = new SageDataReadParameters()
            {
                TableName = "PRT_CURRENT__CHECK_FRINGE",
                OrderByFields = PRIMARY_KEY_COLUMNS
            };

            return _sageDataPayCheckFringe.ReadJObject(readParameters);
        }
    }
}
