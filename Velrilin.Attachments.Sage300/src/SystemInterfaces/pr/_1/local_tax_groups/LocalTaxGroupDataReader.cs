/*
 * Reads every row of PRX_TAX__LOCAL_TAX_GROUP as JSON objects, which the base class fetches
 * through GetSage300Objects.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models;
using System.Collections.Generic;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.local_tax_groups
{
    public class LocalTaxGroupDataReader : Sage300DataReaderBase
    {
        private readonly ISageData<LocalTaxGroup> _sageData;
        /// <summary>
        /// The single column Local is both the unique key and the sort field, so rows come back
        /// ordered by their key.
        /// </summary>
        private readonly string[] PRIMARY_KEY_COLUMNS = { "Local" };

        public LocalTaxGroupDataReader(Sage300SystemConfig systemConfig,
                                       ISageData<LocalTaxGroup> sageData) : base(systemConfig)
        {
            _sageData = sageData;
        }

        protected override IEnumerable<string> UniqueProperties => PRIMARY_KEY_COLUMNS;

        protected override IEnumerable<JToken> GetSage300Objects()
        {
            return GetLocalTaxes();
        }

        IEnumerable<JObject> GetLocalTaxes()
        {
            // No where clause or column filter is set, so all rows and all columns are read.
            var readParameters = new SageDataReadParameters()
            {
                TableName = "PRX_TAX__LOCAL_TAX_GROUP",
                OrderByFields = PRIMARY_KEY_COLUMNS
            };

            return _sageData.ReadJObject(readParameters);
        }
    }
}
