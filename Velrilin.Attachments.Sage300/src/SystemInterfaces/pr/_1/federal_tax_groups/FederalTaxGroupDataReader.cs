/*
 * Reads every row of PRX_TAX__FEDERAL_TAX_GROUP as JSON objects, which the base class fetches
 * through GetSage300Objects.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models;
using System.Collections.Generic;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.federal_tax_groups
{
    public class FederalTaxGroupDataReader : Sage300DataReaderBase
    {
        private readonly ISageData<FederalTaxGroups> _sageData;
        /// <summary>
        /// The single column Federal is both the unique key and the sort field, so rows come back
        /// ordered by their key.
        /// </summary>
        private readonly string[] PRIMARY_KEY_COLUMNS = { "Federal" };

        public FederalTaxGroupDataReader(Sage300SystemConfig systemConfig,
                                       ISageData<FederalTaxGroups> sageData) : base(systemConfig)
        {
            _sageData = sageData;
        }

        protected override IEnumerable<string> UniqueProperties => PRIMARY_KEY_COLUMNS;

        protected override IEnumerable<JToken> GetSage300Objects()
        {
            return GetFederalTaxes();
        }

        IEnumerable<JObject> GetFederalTaxes()
        {
            // No where clause or column filter is set, so all rows and all columns are read.
            var readParameters = new SageDataReadParameters()
            {
                TableName = "PRX_TAX__FEDERAL_TAX_GROUP",
                OrderByFields = PRIMARY_KEY_COLUMNS
            };

            return _sageData.ReadJObject(readParameters);
        }
    }
}
