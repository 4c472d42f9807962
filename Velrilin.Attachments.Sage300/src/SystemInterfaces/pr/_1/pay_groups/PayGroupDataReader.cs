/*
 * Reads every row of PRS_SYSTEM__PAY_GROUP as JSON objects, which the base class fetches through
 * GetSage300Objects.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models;
using System.Collections.Generic;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.pay_groups
{
    public class PayGroupDataReader : Sage300DataReaderBase
    {
        private readonly ISageData<PayGroup> _sageDataPayGroup;
        /// <summary>
        /// Pay_Group alone identifies a row. It is also passed as the sort field, so rows arrive in
        /// pay group order.
        /// </summary>
        private readonly string[] PRIMARY_KEY_COLUMNS = { "Pay_Group" };

        public PayGroupDataReader(Sage300SystemConfig systemConfig,
                                  ISageData<PayGroup> sageDataPayGroup) : base(systemConfig)
        {
            _sageDataPayGroup = sageDataPayGroup;
        }

        protected override IEnumerable<string> UniqueProperties => PRIMARY_KEY_COLUMNS;

        protected override IEnumerable<JToken> GetSage300Objects()
        {
            return GetPayGroups();
        }

        IEnumerable<JObject> GetPayGroups()
        {
            // No where clause or column filter is set, so all rows and all columns are read.
            var readParameters = new SageDataReadParameters()
            {
                TableName = "PRS_SYSTEM__PAY_GROUP",
                OrderByFields = PRIMARY_KEY_COLUMNS
            };

            return _sageDataPayGroup.ReadJObject(readParameters);
        }
    }
}
