/*
 * Reads every row of PRS_SYSTEM__PAY as JSON objects for the base class, keyed and sorted by
 * Pay_ID.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models;
using System.Collections.Generic;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.pays
{
    public class PayDataReader : Sage300DataReaderBase
    {
        /// <summary>
        /// This field is public and static, so other code can use the same key list without an
        /// instance. Here it serves as both the unique key and the sort field.
        /// </summary>
        public static readonly string[] PRIMARY_KEY_COLUMNS = { "Pay_ID" };
        private readonly ISageData<Pay> _sageData;

        public PayDataReader(Sage300SystemConfig systemConfig,
                             ISageData<Pay> sageData) : base(systemConfig)
        {
            _sageData = sageData;
        }

        protected override IEnumerable<string> UniqueProperties => PRIMARY_KEY_COLUMNS;

        protected override IEnumerable<JToken> GetSage300Objects()
        {
            return GetPays();
        }

        IEnumerable<JObject> GetPays()
        {
            var readParameters = new SageDataReadParameters()
            {
                TableName = "PRS_SYSTEM__PAY",
                OrderByFields = PRIMARY_KEY_COLUMNS
            };

            return _sageData.ReadJObject(readParameters);
        }
    }
}
